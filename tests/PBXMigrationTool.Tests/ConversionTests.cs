/*
 * Feeds small CSV exports from several source systems through ExcelHelper and checks the converted
 * files cell by cell. Folder writes the exports into a fresh temporary folder. Generate has
 * SearchValidExcelFiles pick them up for the source name, then has DoGenerate convert them to the
 * target. Read parses one result from the output folder under the base directory and deletes it,
 * and At picks the cells a test asserts on. Because Read deletes each file it checks, an output
 * that a test fails to regenerate is missing rather than left over from an earlier test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.VisualBasic.FileIO;
using Talbefen.Support.PBXMigrationTool.Base;
using Xunit;

namespace Talbefen.Support.PBXMigrationTool.Tests
{
    /// <summary>
    /// Each test writes a folder of exports, then does what UploadViewModel.ExecuteSelectFolder
    /// and FileGenerateViewModel.DoExecuteGenerate do, and reads what the converters wrote. The
    /// tests that write output run one after another, so the shared output names do not collide.
    /// </summary>
    [Collection("output")]
    public class ConversionTests
    {
        /// <summary>
        /// Ann and Bob hold opposite flags, so each checked column shows both values of a mapping;
        /// for example, Ann's AllowLanOnly 0 comes out as 1 in PAE column 31, and Bob's 1 comes out
        /// as 0.
        /// </summary>
        private const string ThreeCxExtensions = """
            FirstName,LastName,EmailAddress,MobileNumber,Number,AuthID,AuthPassword,EnableVoicemail,VMNoPin,PIN,VMPlayCallerID,VMPlayMsgDateTime,EmailMissedCalls,RecordCalls,EnableSRTP,AllowLanOnly,DisableExternalCalls,AllowOwnRecordings
            Ann,Lee,ann@x.test,0611,100,auth100,pw100,1,0,1234,1,1,1,1,0,0,0,1
            Bob,Kim,bob@x.test,0622,101,auth101,pw101,0,1,5678,0,0,0,0,1,1,1,0
            """;

        /// <summary>
        /// Cy's company holds a comma inside quotes, and AssertThreeCxContacts expects Acme, Inc.
        /// back as one field of a 20-field row, so any split on that comma would fail the width
        /// check.
        /// </summary>
        private const string ThreeCxContacts = """
            FirstName,LastName,Company,Email,Business,Business2,BusinessFax,Mobile,Mobile2,Home,Home2,HomeFax,Other
            Cy,Orr,"Acme, Inc.",cy@x.test,0101,0102,0103,0611,0612,0201,0202,0203,0301
            Di,Poe,Bolt,di@x.test,0111,0112,0113,0621,0622,0211,0212,0213,0311
            """;

        // No dtmfmode column.
        private const string FreepbxExtensions = """
            name,voicemail_email,extension,id,secret,concurrency_limit,emergency_cid,voicemail_enable,voicemail_vmpwd,callwaiting_enable
            Jo,jo@x.test,400,400,s400,3,0400,yes,5555,ENABLED
            Kay,kay@x.test,401,401,s401,1,0401,no,6666,DISABLED
            """;

        /// <summary>
        /// Gus leaves SIP/IAX Password empty and Ida fills it in; the tests expect Gus's column 9
        /// to hold 300, his Extension, and Ida's to hold sp301.
        /// </summary>
        private const string GrandStreamExtensions = """
            First Name,Last Name,Email Address,Phone Number,User Password,Extension,AuthID,SIP/IAX Password,Max Contacts,Emergency Calls CallerID Number,Enable Voicemail,Skip Voicemail Password Verification,Voicemail Password,Missed Call,NAT,Enable Call Waiting,Enable Keep-alive,Enable T.38 UDPTL,SRTP,Strategy
            Gus,Ho,gus@x.test,0655,up300,300,a300,,2,0300,yes,yes,3333,yes,yes,yes,yes,yes,yes,Allow All
            Ida,Yu,ida@x.test,0666,up301,301,a301,sp301,1,0301,no,no,4444,no,no,no,no,no,no,Local Network
            """;

        // An SAE/K2 export; its columns are also all that SCE needs, so it serves both.
        private const string SExtensions = """
            type,username,email,mobile,callerid,registername,registerpassword,maxregistrations,hasvoicemail,vmsecret,nat,allowbeingspy,dtmfmode,transport,qualify,t38support,enablesrtp,remoteregister,maxduration
            SIP,200,c@x.test,0633,Carl,r200,rp200,5,yes,1111,yes,yes,rfc2833,udp,yes,yes,yes,yes,3600
            IAX,201,i@x.test,0699,Iris,r201,rp201,1,yes,9999,yes,yes,info,udp,yes,yes,yes,yes,60
            SIP,202,d@x.test,0644,Dora,r202,rp202,2,no,2222,no,no,info,tcp,no,no,no,no,60
            """;

        /// <summary>
        /// Carries ZIP Code, Street, City, State and Country, which the 3CX contacts lack; these
        /// fill output columns 13 to 17, which stay empty for 3CX.
        /// </summary>
        private const string SContacts = """
            First Name,Last Name,Company,Email,Work Number,Work Number 2,Mobile,Mobile 2,Home,Home 2,Work Fax,Home Fax,Other,ZIP Code,Street,City,State,Country
            Eve,Ng,Acme,eve@x.test,0101,0102,0611,0612,0201,0202,0103,0203,0301,12345,Main St 1,Berlin,BE,DE
            Fay,Oh,Bolt,fay@x.test,0111,0112,0621,0622,0211,0212,0113,0213,0311,54321,Side St 2,Bonn,NW,DE
            """;

        /// <summary>
        /// Each call makes a new uniquely named temporary folder, so one test never picks up
        /// another test's exports; the file names chosen decide whether SearchValidExcelFiles
        /// accepts a file at all.
        /// </summary>
        internal static string Folder(params (string name, string text)[] exports)
        {
            string folder = Directory.CreateTempSubdirectory().FullName;
            foreach (var (name, text) in exports)
                File.WriteAllText(Path.Combine(folder, name), text);
            return folder;
        }

        internal static void Generate(string source, string target, params (string name, string text)[] exports)
        {
            // Passes every path in the folder along with the source name, as the folder selection
            // does, and lets the helper decide which files count as exports of that source.
            var found = ExcelHelper.SearchValidExcelFiles(Directory.GetFiles(Folder(exports)), source);
            // Fails here, before any conversion, when a header set stops being recognised, rather
            // than later on a missing output file.
            Assert.Equal(exports.Length, found.Count);
            // Creates the same base-directory output folder that Read looks in.
            Directory.CreateDirectory(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "output"));
            ExcelHelper.DoGenerate(source, target, found);
        }

        /// <summary>
        /// Reads and removes one output file, checking its header line and the width of each row.
        /// </summary>
        internal static string[][] Read(string name, string header, int columns)
        {
            // The file name is the one the converter gives for that source and target, for example
            // 3CX_PAE_Extensions.csv.
            string path = AppDomain.CurrentDomain.BaseDirectory + @"\output\" + name;
            var rows = new List<string[]>();
            // Quoted fields come back unquoted and whole. TrimWhiteSpace is off so that cells
            // holding a single space, which RecognitionTests expects, are not read back as empty.
            using (var parser = new TextFieldParser(path) { Delimiters = new[] { "," }, HasFieldsEnclosedInQuotes = true, TrimWhiteSpace = false })
            {
                // The header is compared as raw text, so its quoting and spacing must match the
                // ExcelHelper header string exactly.
                Assert.Equal(header, parser.ReadLine());
                while (!parser.EndOfData)
                    rows.Add(parser.ReadFields());
            }
            // Deleted before the width check runs, so the file is gone even when that assertion
            // fails.
            File.Delete(path);
            Assert.All(rows, row => Assert.Equal(columns, row.Length));
            return rows.ToArray();
        }

        /// <summary>
        /// Returns the cells in the order the indices are given, so the expected array lines up
        /// with the index list.
        /// </summary>
        internal static string[] At(string[] row, params int[] indices)
        {
            return indices.Select(i => row[i]).ToArray();
        }

        /// <summary>
        /// Shared by both 3CX tests, which expect the same 3CX_P_Contacts.csv whatever the
        /// extension target. The 13 source columns keep their order in the first 13 output fields,
        /// and the last 7 are empty.
        /// </summary>
        private static void AssertThreeCxContacts()
        {
            var rows = Read("3CX_P_Contacts.csv", ExcelHelper.headers_contacts_P, 20);
            Assert.Equal(2, rows.Length);
            Assert.Equal("Cy,Orr,Acme, Inc.,cy@x.test,0101,0102,0103,0611,0612,0201,0202,0203,0301,,,,,,,", string.Join(",", rows[0]));
            Assert.Equal(new[] { "Di", "0113", "0311", "" }, At(rows[1], 0, 6, 12, 13));
        }

        /// <summary>
        /// Unlike the 3CX mapping, the source order changes here: Home Fax 0203 moves up behind
        /// Home 2, and Fay's City Bonn lands in column 15.
        /// </summary>
        private static void AssertSContacts()
        {
            var rows = Read("S_P_Contacts.csv", ExcelHelper.headers_contacts_P, 20);
            Assert.Equal(2, rows.Length);
            // Work Fax lands in Business Fax; Remark and Phonebook stay empty.
            Assert.Equal("Eve,Ng,Acme,eve@x.test,0101,0102,0103,0611,0612,0201,0202,0203,0301,12345,Main St 1,Berlin,BE,DE,,", string.Join(",", rows[0]));
            Assert.Equal(new[] { "Fay", "0113", "Bonn" }, At(rows[1], 0, 6, 15));
        }

        [Fact]
        public void ThreeCxToPaeReversesLanOnlyIntoRemoteRegistration()
        {
            Generate("3CX", "PAE/PSE", ("ext.csv", ThreeCxExtensions), ("contacts.csv", ThreeCxContacts));
            var rows = Read("3CX_PAE_Extensions.csv", ExcelHelper.headers_extensions_PAE, 46);
            Assert.Equal(2, rows.Length);
            // The export has no DTMF column, yet column 26 holds rfc4733.
            Assert.Equal(new[] { "Ann", "ann@x.test", "100", "100", "auth100", "pw100", "1234", "1", "rfc4733", "1", "1" }, At(rows[0], 0, 2, 6, 7, 8, 9, 14, 23, 26, 31, 40));
            // Bob's AllowLanOnly 1 gives 0 in column 31, the reverse of Ann.
            Assert.Equal(new[] { "Bob", "101", "1", "0", "0" }, At(rows[1], 0, 6, 30, 31, 40));
            AssertThreeCxContacts();
        }

        [Fact]
        public void ThreeCxToPceHasNoNatOrRemoteRegistration()
        {
            Generate("3CX", "PCE", ("ext.csv", ThreeCxExtensions), ("contacts.csv", ThreeCxContacts));
            var rows = Read("3CX_PCE_Extensions.csv", ExcelHelper.headers_extensions_PCE, 44);
            Assert.Equal(2, rows.Length);
            // PCE rows are 44 cells against PAE's 46, so the same cell can sit at a different
            // index than in the PAE test.
            Assert.Equal(new[] { "Ann", "100", "pw100", "0", "rfc4733", "0", "0", "1" }, At(rows[0], 0, 6, 9, 23, 25, 29, 31, 38));
            Assert.Equal(new[] { "Bob", "101", "1", "1", "0" }, At(rows[1], 0, 7, 29, 31, 38));
            AssertThreeCxContacts();
        }

        [Fact]
        public void FreepbxToPaeMapsCallWaitingAndDefaultsDtmf()
        {
            Generate("Freepbx", "PAE/PSE", ("ext.csv", FreepbxExtensions));
            var rows = Read("FreePBX_PAE_Extensions.csv", ExcelHelper.headers_extensions_PAE, 46);
            Assert.Equal(2, rows.Length);
            // Jo's yes and ENABLED come out as 1 in columns 12 and 24, and Kay's no and DISABLED
            // as 0, while DTMF falls back to rfc4733.
            Assert.Equal(new[] { "Jo", "jo@x.test", "400", "400", "s400", "3", "1", "5555", "1", "rfc4733" }, At(rows[0], 0, 2, 6, 8, 9, 10, 12, 14, 24, 26));
            Assert.Equal(new[] { "Kay", "0", "0", "rfc4733" }, At(rows[1], 0, 12, 24, 26));
        }

        [Fact]
        public void FreepbxToPceMapsCallWaitingAndDefaultsDtmf()
        {
            Generate("Freepbx", "PCE", ("ext.csv", FreepbxExtensions));
            var rows = Read("FreePBX_PCE_Extensions.csv", ExcelHelper.headers_extensions_PCE, 44);
            Assert.Equal(2, rows.Length);
            // Column 26 expects udp, although the FreePBX export has no transport column.
            Assert.Equal(new[] { "Jo", "400", "s400", "1", "1", "rfc4733", "udp" }, At(rows[0], 0, 7, 9, 12, 23, 25, 26));
            Assert.Equal(new[] { "Kay", "0", "0", "rfc4733" }, At(rows[1], 0, 12, 23, 25));
        }

        [Fact]
        public void GrandStreamToPaeFillsPasswordAndReversesFlags()
        {
            Generate("GrandStream", "PAE/PSE", ("ext.csv", GrandStreamExtensions));
            var rows = Read("Grandstream_PAE_Extensions.csv", ExcelHelper.headers_extensions_PAE, 46);
            Assert.Equal(2, rows.Length);
            // Gus answers yes to every flag, so the 0 in columns 13, 24 and 29 marks the reversed
            // mappings; Ida's all-no row shows 1 there.
            Assert.Equal(new[] { "Gus", "0655", "up300", "300", "300", "1", "0", "1", "1", "0", "1", "0", "1", "1" },
                At(rows[0], 0, 3, 4, 6, 9, 12, 13, 21, 23, 24, 28, 29, 30, 31));
            Assert.Equal(new[] { "Ida", "sp301", "0", "1", "0", "0", "1", "0", "1", "0", "0" },
                At(rows[1], 0, 9, 12, 13, 21, 23, 24, 28, 29, 30, 31));
        }

        [Fact]
        public void GrandStreamToPceFillsPasswordAndReversesFlags()
        {
            Generate("GrandStream", "PCE", ("ext.csv", GrandStreamExtensions));
            var rows = Read("Grandstream_PCE_Extensions.csv", ExcelHelper.headers_extensions_PCE, 44);
            Assert.Equal(2, rows.Length);
            // In PCE, the reversed flags sit in columns 13, 23 and 28: 0 for Gus and 1 for Ida.
            Assert.Equal(new[] { "Gus", "300", "300", "1", "0", "1", "0", "1", "0", "1" }, At(rows[0], 0, 7, 9, 12, 13, 21, 23, 27, 28, 29));
            Assert.Equal(new[] { "Ida", "sp301", "0", "1", "0", "1", "0", "1", "0" }, At(rows[1], 0, 9, 12, 13, 21, 23, 27, 28, 29));
        }

        [Fact]
        public void SceToPaeCapsRegistrationsAndConvertsEveryRow()
        {
            Generate("SCE", "PAE/PSE", ("ext.csv", SExtensions), ("contacts.csv", SContacts));
            var rows = Read("SCE_PAE_Extensions.csv", ExcelHelper.headers_extensions_PAE, 46);
            // Carl's maxregistrations of 5 comes out as 3 in column 10, while Dora's 2 stays 2.
            // His dtmfmode rfc2833 passes through instead of the rfc4733 default, and maxduration
            // 3600 lands in column 34.
            Assert.Equal(new[] { "200", "c@x.test", "200", "Carl", "r200", "rp200", "3", "1", "1111", "1", "rfc2833", "udp", "1", "1", "1", "3600" },
                At(rows[0], 0, 2, 6, 7, 8, 9, 10, 12, 14, 25, 26, 27, 28, 29, 30, 34));
            // The IAX row 201 is still converted under SCE, so Dora is the third row.
            Assert.Equal("201", rows[1][0]);
            Assert.Equal(new[] { "202", "2", "0", "0", "tcp", "0", "0", "0" }, At(rows[2], 0, 10, 12, 25, 27, 28, 29, 30));
            AssertSContacts();
        }

        [Fact]
        public void SceToPceCapsRegistrationsAndConvertsEveryRow()
        {
            Generate("SCE", "PCE", ("ext.csv", SExtensions), ("contacts.csv", SContacts));
            var rows = Read("SCE_PCE_Extensions.csv", ExcelHelper.headers_extensions_PCE, 44);
            // The same cap in PCE: 5 becomes 3 in column 10.
            Assert.Equal(new[] { "200", "3", "1", "1", "rfc2833", "1", "1", "1", "3600" }, At(rows[0], 0, 10, 12, 24, 25, 27, 28, 29, 32));
            Assert.Equal("201", rows[1][0]);
            Assert.Equal(new[] { "202", "2", "0", "0", "0", "0", "0" }, At(rows[2], 0, 10, 12, 24, 27, 28, 29));
            AssertSContacts();
        }

        [Fact]
        public void SaeToPaeConvertsOnlySipRows()
        {
            // The same export under the SAE/K2 source drops the IAX row 201, leaving two rows with
            // Dora second. The contacts go to the same S_P_Contacts.csv that SCE writes.
            Generate("SAE/K2", "PAE/PSE", ("ext.csv", SExtensions), ("contacts.csv", SContacts));
            var rows = Read("SAE_PAE_Extensions.csv", ExcelHelper.headers_extensions_PAE, 46);
            Assert.Equal(2, rows.Length);
            Assert.Equal(new[] { "200", "Carl", "3", "1", "1", "1", "rfc2833", "1", "1", "1", "1", "3600" },
                At(rows[0], 0, 7, 10, 12, 23, 25, 26, 28, 29, 30, 31, 34));
            Assert.Equal(new[] { "202", "2", "0", "0", "0", "0", "0", "0", "0" }, At(rows[1], 0, 10, 12, 23, 25, 28, 29, 30, 31));
            AssertSContacts();
        }

        [Fact]
        public void SaeToPceConvertsOnlySipRows()
        {
            Generate("SAE/K2", "PCE", ("ext.csv", SExtensions), ("contacts.csv", SContacts));
            var rows = Read("SAE_PCE_Extensions.csv", ExcelHelper.headers_extensions_PCE, 44);
            Assert.Equal(2, rows.Length);
            Assert.Equal(new[] { "200", "3", "1", "1", "rfc2833", "1", "1", "1", "3600" }, At(rows[0], 0, 10, 12, 24, 25, 27, 28, 29, 32));
            Assert.Equal(new[] { "202", "2", "0", "0", "0", "0", "0" }, At(rows[1], 0, 10, 12, 24, 27, 28, 29));
            AssertSContacts();
        }

        [Fact]
        public void PaeToPceTakesColumnsByNameAndDropsNatAndRemoteRegistration()
        {
            // The export's columns come in reverse order; each cell names its source column.
            string[] pae = ExcelHelper.requiredHeaders_pae_extension;
            // With the header reversed, a converter that took cells by position would put them in
            // the wrong columns. Each cell is the row letter plus its column's index in
            // requiredHeaders_pae_extension, so a header at index 5 gets a5 and b5 wherever the
            // reversal puts it.
            var columns = pae.Reverse().ToArray();
            string export = string.Join(",", columns) + "\n"
                + string.Join(",", columns.Select(c => "a" + Array.IndexOf(pae, c))) + "\n"
                + string.Join(",", columns.Select(c => "b" + Array.IndexOf(pae, c)));
            Generate("PAE/PSE", "PCE", ("pae.csv", export));
            var rows = Read("PAEorPSE_PCE_Extensions.csv", ExcelHelper.headers_extensions_PCE, 44);
            Assert.Equal(2, rows.Length);
            // The output is the source columns in their own order with indices 23 and 31 left out,
            // which gives 46 minus 2, or 44 cells; output cell 23 therefore holds a24.
            var sourceIndices = Enumerable.Range(0, 46).Where(i => i != 23 && i != 31).ToArray();
            Assert.Equal(sourceIndices.Select(i => "a" + i), rows[0]);
            Assert.Equal(sourceIndices.Select(i => "b" + i), rows[1]);
        }
    }
}
