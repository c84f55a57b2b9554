/*
 * Checks which files SearchValidExcelFiles accepts as a 3CX extension export, and that an export
 * accepted with columns missing still converts, writing those columns as a single space. It builds
 * folders and runs conversions with the helpers of ConversionTests, and it shares the output
 * collection because it writes the same output names.
 */
using System.IO;
using Talbefen.Support.PBXMigrationTool.Base;
using Xunit;
using static Talbefen.Support.PBXMigrationTool.Tests.ConversionTests;

namespace Talbefen.Support.PBXMigrationTool.Tests
{
    /// <summary>
    /// How SearchValidExcelFiles tells a usable export by its name and header row.
    /// </summary>
    [Collection("output")]
    public class RecognitionTests
    {
        // A 3CX extension export needs 16 of its 19 header names (Number counts twice).
        private const string ThreeCxExportWithoutPinMissedCallsAndRecordings =
            "FirstName,LastName,EmailAddress,MobileNumber,Number,AuthID,AuthPassword,EnableVoicemail,VMNoPin,VMPlayCallerID,VMPlayMsgDateTime,RecordCalls,EnableSRTP,AllowLanOnly,DisableExternalCalls"
            + "\nAnn,Lee,a@x.test,0611,100,au,pw,1,0,1,1,1,0,0,0";

        [Fact]
        public void AFolderWithNoUsableExportGivesAnEmptyList()
        {
            string usable = ThreeCxExportWithoutPinMissedCallsAndRecordings;
            // The first two files carry usable text but are expected to be refused by name alone.
            // Dropping RecordCalls leaves 15 of 19 names, about 79 percent, below the 16 needed.
            string folder = Folder(
                ("upper.CSV", usable),
                ("export.txt", usable),
                ("empty.csv", ""),
                ("under80.csv", usable.Replace(",RecordCalls", "")));
            Assert.Empty(ExcelHelper.SearchValidExcelFiles(Directory.GetFiles(folder), "3CX"));
        }

        [Fact]
        public void AnExportLackingRequiredColumnsPassesAtEightyPercentAndTheyComeOutAsASpace()
        {
            Generate("3CX", "PAE/PSE", ("ext.csv", ThreeCxExportWithoutPinMissedCallsAndRecordings));
            var rows = Read("3CX_PAE_Extensions.csv", ExcelHelper.headers_extensions_PAE, 46);
            // Column 14 held Ann's PIN 1234 in the full export. Here it comes out as a single
            // space, as do 21 and 40, while 22 still holds 1.
            Assert.Equal(new[] { "Ann", "100", " ", " ", "1", " " }, At(rows[0], 0, 6, 14, 21, 22, 40));
        }
    }
}
