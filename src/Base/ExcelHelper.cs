/*
 * Converts CSV exports of extensions and contacts from other PBX systems into CSV files laid out
 * for the PCE or PAE/PSE column sets. SearchValidExcelFiles chooses which header lists to look
 * for, based on the selected source model. ExcelHeaderValidater reads each .csv file's first line
 * and accepts the file for a list when at least 80% of that list's entries appear; it returns a
 * map from header name to column index. DoGenerate then hands each accepted file to a Transfer
 * method chosen by the source and target pair, and that method picks a row converter by file type.
 * Each converter fills a template array per row through GetCellsValue and UpdateCellsVlaue,
 * rewrites flag cells with the small yes/no helpers, and writes the joined line to a fixed file in
 * the output folder.
 */
using Microsoft.VisualBasic.FileIO;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Talbefen.Support.PBXMigrationTool.Models;
namespace Talbefen.Support.PBXMigrationTool.Base
{
    /// <summary>
    /// Every member is static; the only shared data are the header strings and arrays below, which
    /// SearchValidExcelFiles and the converters read and no method changes.
    /// </summary>
    public class ExcelHelper
    {
        /// <summary>
        /// Header row written first in every contact output file. Its 20 column names line up by
        /// index with the 20-entry templates in Contacts_3CXToP and Contacts_SToP, so Remark and
        /// Phonebook (indexes 18 and 19) are always written empty by those converters.
        /// </summary>
        public static readonly string headers_contacts_P = "First Name,Last Name,Company Name,Email,Business Number,Business Number 2,Business Fax,Mobile,Mobile 2,Home,Home 2,Home Fax,Other,ZIP Code,Street,City,State,Country,Remark,Phonebook";

        /// <summary>
        /// Header row of the 46-column extension layout written by the *ToPAE converters. Each of
        /// their template arrays must keep exactly this order and length, because later steps
        /// rewrite cells by number: for example index 23 is NAT, 26 is DTMF Mode and 31 is Allow
        /// Remote Registration.
        /// </summary>
        public static readonly string headers_extensions_PAE = "First Name,Last Name,Email Address,Mobile Number,User Password,User Role,Extension Number,Caller ID,Registration Name,Registration Password,IP Phone Concurrent Registrations,Emergency Outbound Caller ID,Enable Voicemail,Voicemail PIN Authentication,Voicemail Access PIN,New Voicemail Notification,After Notification,Play Caller ID,Play Message Duration,Play Date and Time,Send email notification when the User Password is changed,Send email notifications on missed calls,Recording operation,NAT,All Busy Mode For Endpoints,Allow Being Monitored,DTMF Mode,Transport,Qualify,T.38 Support,SRTP,Allow Remote Registration,Disable Outbound Calls outside Business Hours,Disable Outbound Calls,Max Outbound Call Duration (s),Disallow International Calls,Outbound Route Permission,Linkus Mobile Client,Linkus Desktop Client,Linkus Web Client,Allow the extension to view recordings,Call Popup URL,Popup URL,Communication Type,Trigger Event,Outbound Call Frequency Restriction";

        /// <summary>
        /// 44-column header row for the *ToPCE converters: the PAE layout without NAT and Allow
        /// Remote Registration. Every column after Recording operation (index 22) therefore sits
        /// one place lower than in PAE, and every column after SRTP two places lower. That is why
        /// the PCE converters rewrite Allow Being Monitored at 24 where the PAE ones use 25.
        /// </summary>
        public static readonly string headers_extensions_PCE = "First Name,Last Name,Email Address,Mobile Number,User Password,User Role,Extension Number,Caller ID,Registration Name,Registration Password,IP Phone Concurrent Registrations,Emergency Outbound Caller ID,Enable Voicemail,Voicemail PIN Authentication,Voicemail Access PIN,New Voicemail Notification,After Notification,Play Caller ID,Play Message Duration,Play Date and Time,Send email notification when the User Password is changed,Send email notifications on missed calls,Recording operation,All Busy Mode For Endpoints,Allow Being Monitored,DTMF Mode,Transport,Qualify,T.38 Support,SRTP,Disable Outbound Calls outside Business Hours,Disable Outbound Calls,Max Outbound Call Duration (s),Disallow International Calls,Outbound Route Permission,Linkus Mobile Client,Linkus Desktop Client,Linkus Web Client,Allow the extension to view recordings,Call Popup URL,Popup URL,Communication Type,Trigger Event,Outbound Call Frequency Restriction";
        /// <summary>
        /// The same 44 names as headers_extensions_PCE, held as separate array entries instead of
        /// one comma-joined line.
        /// </summary>
        public static string[] requiredHeaders_pce_extension = { "First Name", "Last Name", "Email Address", "Mobile Number", "User Password", "User Role", "Extension Number", "Caller ID", "Registration Name", "Registration Password", "IP Phone Concurrent Registrations", "Emergency Outbound Caller ID", "Enable Voicemail", "Voicemail PIN Authentication", "Voicemail Access PIN", "New Voicemail Notification", "After Notification", "Play Caller ID", "Play Message Duration", "Play Date and Time", "Send email notification when the User Password is changed", "Send email notifications on missed calls", "Recording operation", "All Busy Mode For Endpoints", "Allow Being Monitored", "DTMF Mode", "Transport", "Qualify", "T.38 Support", "SRTP", "Disable Outbound Calls outside Business Hours", "Disable Outbound Calls", "Max Outbound Call Duration (s)", "Disallow International Calls", "Outbound Route Permission", "Linkus Mobile Client", "Linkus Desktop Client", "Linkus Web Client", "Allow the extension to view recordings", "Call Popup URL", "Popup URL", "Communication Type", "Trigger Event", "Outbound Call Frequency Restriction" };
        /// <summary>
        /// Header list that identifies a PAE/PSE extension export. SearchValidExcelFiles registers
        /// it as type "pae_extension", and Extensions_PAEToPCE uses the same names as placeholders
        /// in its template.
        /// </summary>
        public static string[] requiredHeaders_pae_extension = { "First Name", "Last Name", "Email Address", "Mobile Number", "User Password", "User Role", "Extension Number", "Caller ID", "Registration Name", "Registration Password", "IP Phone Concurrent Registrations", "Emergency Outbound Caller ID", "Enable Voicemail", "Voicemail PIN Authentication", "Voicemail Access PIN", "New Voicemail Notification", "After Notification", "Play Caller ID", "Play Message Duration", "Play Date and Time", "Send email notification when the User Password is changed", "Send email notifications on missed calls", "Recording operation", "NAT", "All Busy Mode For Endpoints", "Allow Being Monitored", "DTMF Mode", "Transport", "Qualify", "T.38 Support", "SRTP", "Allow Remote Registration", "Disable Outbound Calls outside Business Hours", "Disable Outbound Calls", "Max Outbound Call Duration (s)", "Disallow International Calls", "Outbound Route Permission", "Linkus Mobile Client", "Linkus Desktop Client", "Linkus Web Client", "Allow the extension to view recordings", "Call Popup URL", "Popup URL", "Communication Type", "Trigger Event", "Outbound Call Frequency Restriction" };
        public static string[] requiredHeaders_p_contact = { "First Name", "Last Name", "Company Name", "Email", "Business Number", "Business Number 2", "Business Fax", "Mobile,Mobile 2", "Home", "Home 2", "Home Fax", "Other", "ZIP Code", "Street", "City", "State", "Country", "Remark", "Phonebook" };


        /// <summary>
        /// Header list for an SCE extension export. "username" appears twice, so a single username
        /// column adds 2 to the match count, and the list counts as 17 entries when the threshold
        /// is applied. The file therefore needs 14 matches, since 17 × 0.8 = 13.6.
        /// </summary>
        public static string[] requiredHeadrs_sce_extension = { "username", "email", "mobile", "username", "callerid", "registername", "registerpassword", "maxregistrations", "hasvoicemail", "vmsecret", "allowbeingspy", "dtmfmode", "transport", "qualify", "t38support", "enablesrtp", "maxduration" };
        /// <summary>
        /// SAE/K2 extension list: the SCE list plus nat and remoteregister, 19 entries with
        /// "username" counted twice. It needs 16 matches, since 19 × 0.8 = 15.2.
        /// </summary>
        public static string[] requiredHeadrs_sae_extension = { "username", "email", "mobile", "username", "callerid", "registername", "registerpassword", "maxregistrations", "hasvoicemail", "vmsecret", "nat", "allowbeingspy", "dtmfmode", "transport", "qualify", "t38support","enablesrtp", "remoteregister", "maxduration" };
        /// <summary>
        /// Contact header list shared by SCE and SAE/K2 sources under the key "sce_contact". Its 18
        /// entries need 15 matches to pass (18 × 0.8 = 14.4), and the same names serve as
        /// placeholders in Contacts_SToP.
        /// </summary>
        public static string[] requiredHeadrs_s_contact = { "First Name", "Last Name", "Company", "Email", "Work Number", "Work Number 2", "Mobile", "Mobile 2", "Home", "Home 2", "Work Fax","Home Fax", "Other", "ZIP Code", "Street", "City", "State", "Country" };

        /// <summary>
        /// 3CX extension list of 19 entries. "Number" is listed twice, so one Number column counts
        /// 2 of the 16 matches needed (19 × 0.8 = 15.2).
        /// </summary>
        public static string[] requiredHeaders_3cx_extension = { "FirstName", "LastName", "EmailAddress", "MobileNumber", "Number", "Number", "AuthID", "AuthPassword", "EnableVoicemail", "VMNoPin", "PIN", "VMPlayCallerID", "VMPlayMsgDateTime", "EmailMissedCalls", "RecordCalls", "EnableSRTP", "AllowLanOnly", "DisableExternalCalls","AllowOwnRecordings" };
        /// <summary>
        /// 3CX contact list of 13 entries; 11 matches are needed, since 13 × 0.8 = 10.4.
        /// </summary>
        public static string[] requiredHeaders_3cx_contact = { "FirstName", "LastName", "Company", "Email", "Business", "Business2", "BusinessFax", "Mobile", "Mobile2", "Home", "Home2", "HomeFax", "Other" };

        /// <summary>
        /// FreePBX extension list of 12 entries with "extension" twice; 10 matches are needed (12 ×
        /// 0.8 = 9.6).
        /// </summary>
        public static string[] requiredHeaders_fb_extension = { "name", "voicemail_email", "extension", "extension", "id", "secret", "concurrency_limit", "emergency_cid", "voicemail_enable", "voicemail_vmpwd", "callwaiting_enable", "dtmfmode" };

        /// <summary>
        /// GrandStream extension list of 21 entries with "Extension" twice; 17 matches are needed
        /// (21 × 0.8 = 16.8).
        /// </summary>
        public static string[] requiredHeaders_gs_extension = { "First Name", "Last Name", "Email Address", "Phone Number", "User Password", "Extension", "Extension", "AuthID", "SIP/IAX Password", "Max Contacts", "Emergency Calls CallerID Number", "Enable Voicemail", "Skip Voicemail Password Verification", "Voicemail Password", "Missed Call", "NAT", "Enable Call Waiting", "Enable Keep-alive", "Enable T.38 UDPTL", "SRTP", "Strategy" };

        
        /// <summary>
        /// Returns one ValidFilePathModel for each pair of a .csv path and a file type whose header
        /// list passes ExcelHeaderValidater. An unrecognised pbxmodel, such as "PCE", leaves the
        /// type table empty, so the result is an empty list. A file that passes more than one type
        /// appears once per type, and each check reopens the file.
        /// </summary>
        public static List<ValidFilePathModel> SearchValidExcelFiles(string[] filepaths, string pbxmodel)
        {
            List<ValidFilePathModel> validFilePaths = new List<ValidFilePathModel>();
            // Maps a file-type key to its header list. The key travels in ValidFilePathModel and
            // is what the Transfer* switches dispatch on, so it must match their case labels
            // exactly.
            Dictionary<string, string[]> headerTypesDict = new Dictionary<string, string[]>();

            //根据PBX Model添加对应的表头类型
            if (pbxmodel == "3CX")
            {
                headerTypesDict.Add("3cx_extension", requiredHeaders_3cx_extension);
                headerTypesDict.Add("3cx_contact", requiredHeaders_3cx_contact);
            }
            else if (pbxmodel == "Freepbx")
            {
                headerTypesDict.Add("fb_extension", requiredHeaders_fb_extension);
            }
            else if (pbxmodel == "GrandStream")
            {

                headerTypesDict.Add("gs_extension", requiredHeaders_gs_extension);
            }
            else if (pbxmodel == "SCE")
            {
                headerTypesDict.Add("sce_extension", requiredHeadrs_sce_extension);
                headerTypesDict.Add("sce_contact", requiredHeadrs_s_contact);
            }

            else if (pbxmodel == "SAE/K2")
            {
                headerTypesDict.Add("sae_extension", requiredHeadrs_sae_extension);
                // SAE/K2 reuses the "sce_contact" key. TransferSAEToPAE and TransferSAEToPCE both
                // accept that key and route it to Contacts_SToP.
                headerTypesDict.Add("sce_contact", requiredHeadrs_s_contact);
            }

            else if(pbxmodel =="PAE/PSE")
            {
                headerTypesDict.Add("pae_extension",requiredHeaders_pae_extension);
            }

            foreach (string path in filepaths)
            {
                // The extension test is ordinal and case-sensitive, so a path ending in ".CSV" is
                // skipped. Paths that are not .csv are ignored without any error.
                if (path.EndsWith(".csv"))
                {
                    foreach (var item in headerTypesDict)
                    {
                        // An empty map means this file failed the header check for this type, so
                        // no entry is added for it.
                        Dictionary<string, int> headerPositionDict = ExcelHeaderValidater(path, item.Value);
                        if (headerPositionDict.Count > 0)
                        {
                           validFilePaths.Add(new ValidFilePathModel(item.Key, path,headerPositionDict));
                        }
                    }
                    
                }
            }

            return validFilePaths;
        }

        


        //返回Excel表头列表
        public static Dictionary<string, int> ExcelHeaderValidater(string path, string[] requiredHeaders)
        {
            // Builds a map from each required header found on the first line to its zero-based
            // column. When a name repeats in the file, the first column wins, because later
            // matches only raise the counter.
            Dictionary<string, int> headerPositionDict = new Dictionary<string, int>();
            // Only the first line is read. The using block closes the file on both return paths.
            using (StreamReader Reader = new StreamReader(path))
            {
                string readerLine = Reader.ReadLine();
                // An empty file, or one whose first line is empty, fails the check and falls
                // through to the empty result at the end.
                if(!string.IsNullOrEmpty(readerLine))
                {
                    // This is a plain comma split with no quote handling. A header cell written as
                    // "Name" keeps its quotes and then matches nothing, and names are compared
                    // exactly, with case and spaces included.
                    string[] headers = readerLine.Split(',');
                    int counter = 0;
                    int headerPosition = 0;
                    foreach (string header in headers)
                    {
                        // Every required entry equal to the column is counted. A name listed twice
                        // in requiredHeaders adds 2 for one column, which matches how Count()
                        // counts the list below.
                        foreach (var requiredHeader in requiredHeaders)
                        {
                            if (header == requiredHeader)
                            {
                                if (!headerPositionDict.ContainsKey(header))
                                {
                                    headerPositionDict.Add(header, headerPosition);
                                }
                                counter++;
                            }
                        }
                        headerPosition++;
                    }
                    // Acceptance rule: matches divided by list length, duplicates included, must
                    // be at least 0.8. With the 13-name 3CX contact list, 11 matches give about
                    // 0.846 and pass, while 10 give about 0.769 and fail. Extra file columns that
                    // match nothing do not lower the ratio.
                    if((decimal)counter / requiredHeaders.Count() >= 0.8m)
                    {
                        foreach (var header in requiredHeaders)
                        {
                            if (!headerPositionDict.ContainsKey(header))
                            {
                                // Headers still missing get position 888, which GetCellsValue
                                // reads as "absent" and turns into a single space. As a result,
                                // every required name is a key of the returned map.
                                headerPositionDict.Add(header, 888);
                            }
                        }
                        return headerPositionDict;
                    }

                }
               
                // The empty map is how SearchValidExcelFiles learns that the file was rejected.
                return new Dictionary<string, int>();
            }
        }
        //根据转换类型做不同处理
        public static void DoGenerate(string selectedotherpbx,string selecttalbefenpbx,List<ValidFilePathModel>validFilePaths)
        {
            // Sends each validated file to the converter for the chosen source and target pair, in
            // list order. Any pair not listed writes nothing. Converters for the same pair and
            // file type write to the same output path, so a later file replaces the output of an
            // earlier one.
            if (selectedotherpbx == "3CX")
            {
                if (selecttalbefenpbx == "PCE")
                {
                    foreach (ValidFilePathModel validFilePathModel in validFilePaths)
                    {
                        Transfer3CXToPCE(validFilePathModel);
                    }
                }
                else if (selecttalbefenpbx == "PAE/PSE")
                {
                    foreach (ValidFilePathModel validFilePathModel in validFilePaths)
                    {
                        Transfer3CXToPAE(validFilePathModel);
                    }
                }
            }
            else if (selectedotherpbx == "Freepbx")
            {
                if (selecttalbefenpbx == "PCE")
                {
                    foreach (ValidFilePathModel validFilePathModel in validFilePaths)
                    {
                        TransferFBToPCE(validFilePathModel);
                    }
                }
                else if (selecttalbefenpbx == "PAE/PSE")
                {
                    foreach (ValidFilePathModel validFilePathModel in validFilePaths)
                    {
                        TransferFBToPAE(validFilePathModel);
                    }
                }
            }

            else if (selectedotherpbx == "GrandStream")
            {
                if (selecttalbefenpbx == "PCE")
                {
                   
                    foreach (ValidFilePathModel validFilePathModel in validFilePaths)
                    {
                        TransferGSToPCE(validFilePathModel);
                    }
                }
                else if (selecttalbefenpbx == "PAE/PSE")
                {
                    foreach (ValidFilePathModel validFilePathModel in validFilePaths)
                    {
                        TransferGSToPAE(validFilePathModel);
                    }
                }
            }

            else if (selectedotherpbx == "SCE")
            {
                if (selecttalbefenpbx == "PCE")
                {

                    foreach (ValidFilePathModel validFilePathModel in validFilePaths)
                    {
                        TransferSCEToPCE(validFilePathModel);
                    }
                }
                else if (selecttalbefenpbx == "PAE/PSE")
                {
                    foreach (ValidFilePathModel validFilePathModel in validFilePaths)
                    {
                        TransferSCEToPAE(validFilePathModel);
                    }
                }
            }

            else if (selectedotherpbx == "SAE/K2")
            {
                if (selecttalbefenpbx == "PCE")
                {

                    foreach (ValidFilePathModel validFilePathModel in validFilePaths)
                    {
                        TransferSAEToPCE(validFilePathModel);
                    }
                }
                else if (selecttalbefenpbx == "PAE/PSE")
                {
                    foreach (ValidFilePathModel validFilePathModel in validFilePaths)
                    {
                        TransferSAEToPAE(validFilePathModel);
                    }
                }
            }
            else if(selectedotherpbx == "PAE/PSE" && selecttalbefenpbx == "PCE")
            {
                foreach (ValidFilePathModel validFilePathModel in validFilePaths)
                {
                    TransferPAEToPCE(validFilePathModel);
                }
            }
        }

        //csv文件分割方法
        public static string[] csv_split(string line)
        {
            //csv tokenlizer对于特殊格式的字段串如"1002""1003"是不正确的

            int left = 0;
            // Scans the line once, with left marking where the current field starts. A field is
            // cut at a comma unless comma_exsit shows that the scan is inside a field that opened
            // with a quote.
            List<string> field = new List<string>();
            // Set when a comma is followed by a quote. While it is set, a comma that is not
            // followed by a quote does not end the field.
            bool comma_exsit = false;

            for (int i = 0; i < line.Length; i++)
            {
                if (i < line.Length - 2)
                {

                    // Start of a quoted field: the text before this comma is emitted, and the next
                    // field begins at the quote itself, so quotes remain in the returned text.
                    if (line[i] == ',' && line[i + 1] == '\x0022')
                    {
                        field.Add(line.Substring(left, i - left));
                        left = i + 1;
                        comma_exsit = true;
                    }

                    else if (line[i] == '\x0022' && line[i + 1] == ',' && line[i - 1] != '\x0022')
                    {
                        // A quote followed by a comma ends a quoted field. The field is emitted
                        // with its closing quote, and left moves past the comma. A quote preceded
                        // by another quote is not taken as the closing one.
                        field.Add(line.Substring(left, i - left + 1));
                        left = i + 2;
                        i = left;
                        // Quoted mode ends here unless the next field also opens with a quote.
                        if (line[i] != '\x0022')
                            comma_exsit = false;

                    }

                    else if (line[i] == ',' && comma_exsit == false)
                    {
                        field.Add(line.Substring(left, i - left));
                        left = i + 1;
                    }

                }

                else if (i == line.Length - 1)
                {
                    // A trailing comma yields an extra empty last field; for example, "a," gives
                    // "a" and "".
                    if (line[i] == ',')
                    {
                        field.Add(line.Substring(left, i - left));
                        field.Add("");
                    }
                    else if (left == line.Length - 1)
                    {
                        field.Add(line.Substring(left, i - left));
                    }
                    else
                    {
                        field.Add(line.Substring(left, line.Length - left));
                    }
                }


                else
                {
                    if (line[i] == ',')
                    {
                        field.Add(line.Substring(left, i - left));
                        left++;

                    }
                }


            }
            return field.ToArray();
        }
        /// <summary>
        /// Only the exact text "Allow All" gives "1". Any other value, including the single space
        /// of a missing column, gives "0". Extensions_GSToPAE applies it to the Strategy value
        /// stored at index 31, Allow Remote Registration.
        /// </summary>
        public static string RemoteRegister_GS(string input)
        {
            if(input == "Allow All")
                return "1";
            return "0";
        }
        /// <summary>
        /// Only the empty string triggers the fallback. Any other text, whitespace included, comes
        /// back unchanged.
        /// </summary>
        public static string Empty_extensoin(string input, string extension)
        {
            if (input == "")
                return extension;
            else
                return input;
        }
        /// <summary>
        /// Exactly "yes" becomes "1" and anything else becomes "0". The comparison is
        /// case-sensitive, so "Yes", "no" and a missing column's " " all give "0".
        /// </summary>
        public static string yesno_10(string input)
        {

            if (input == "yes")
                return "1";
            else return "0";
        }
        /// <summary>
        /// Inverse of yesno_10: exactly "yes" gives "0" and anything else gives "1", so a missing
        /// column's " " becomes "1".
        /// </summary>
        public static string yesno_01(string input)
        {

            if (input == "yes")
                return "0";
            else return "1";
        }

        /// <summary>
        /// Only "0" becomes "1"; "1", blanks and any other text become "0". It is applied to the
        /// 3CX AllowLanOnly value, so "1" there yields "0".
        /// </summary>
        public static string Reverse01(string input)
        {
            if (input == "0")
                return "1";
            else return "0";
        }
        
       /// <summary>
       /// Cells are joined with commas. A cell that holds a comma, a quote or a line break is
       /// quoted, with its quotes doubled. An empty array gives "".
       /// </summary>
       public static string AddComma(string[] cells)
        {
            string line = "";
            for (int t = 0; t < cells.Length; t++)
            {
                // For example, the cell a,b is written as "a,b" in quotes, and the cell x"y as
                // "x""y". A cell with none of those characters, including the single space from a
                // missing column, is written bare.
                string cell = cells[t].IndexOfAny(new[] { ',', '"', '\r', '\n' }) < 0 ? cells[t] : "\"" + cells[t].Replace("\"", "\"\"") + "\"";
                // A comma goes after every cell but the last, so n cells give n − 1 commas, and
                // two empty cells give a lone comma.
                if (t != cells.Length - 1)
                {
                    line += cell;
                    line += ',';
                }
                else
                {
                    line += cell;
                }
            }
            return line;
        }
        /// <summary>
        /// The test is exact and case-sensitive: only "ENABLED" gives "1", while "enabled", blanks
        /// and anything else give "0".
        /// </summary>
        public static string EnabledTo1(string input)
        {
            if(input == "ENABLED")
            {
                return "1";
            }
            return "0";
        }

        /// <summary>
        /// Builds a map from source header to value for one data row, using the column positions
        /// that ExcelHeaderValidater produced for the same file. A position of 888 marks a header
        /// absent from the file and yields a single space, which converters can test for, as the
        /// dtmfmode checks do. A row with fewer fields than a mapped column index throws
        /// IndexOutOfRangeException.
        /// </summary>
        public static Dictionary<string,string> GetCellsValue(string[] cells,Dictionary<string,int> headerPositionDict)
        {
            Dictionary<string, string> headerValueDict = new Dictionary<string, string>();
            foreach (var header in headerPositionDict)
            {
                if (header.Value == 888)
                   
                    headerValueDict.Add(header.Key," ");
                else
                    headerValueDict.Add(header.Key, cells[header.Value]);
            }
                
            return headerValueDict;
        }

        /// <summary>
        /// Rewrites the template in place: every cell whose text equals a source header name
        /// receives that header's value from the row. Literal defaults such as "1" or "rfc4733"
        /// match no header and pass through unchanged. A placeholder used twice, such as "Number"
        /// at indexes 6 and 7, is filled in both places. Nothing is returned, because the caller's
        /// array itself holds the result.
        /// </summary>
        public static void UpdateCellsVlaue(string[] cells,Dictionary<string,string> headerValueDict)
        {
            //修改
            for (int i = 0; i < cells.Length; i++)
            {
                foreach (var headerValue in headerValueDict)
                {
                    if (cells[i] == headerValue.Key)
                    {
                        cells[i] = headerValue.Value;


                    }
                }
            }
        }

        /// <summary>
        /// Routes by the fileType key set in SearchValidExcelFiles; any other key is ignored
        /// without output.
        /// </summary>
        public static void Transfer3CXToPAE(ValidFilePathModel validFilePathModel)
        {
            switch (validFilePathModel.fileType)
            {
                case "3cx_extension":
                    Extensions_3CXToPAE(validFilePathModel.filepath,validFilePathModel.headerPositionDict);
                    break;
                case "3cx_contact":
                    Contacts_3CXToP(validFilePathModel.filepath, validFilePathModel.headerPositionDict);
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Writes 3CX_PAE_Extensions.csv into an output folder under the application base
        /// directory, replacing any earlier file. StreamWriter does not create the folder, so it
        /// must already exist. After the header row, one line is written for every data row the
        /// parser returns.
        /// </summary>
        public static void Extensions_3CXToPAE(string path, Dictionary<string, int> h)
        {
            using (StreamWriter sw = new StreamWriter(AppDomain.CurrentDomain.BaseDirectory + @"\output\" + "3CX_PAE_Extensions.csv"))
            {
                sw.WriteLine(headers_extensions_PAE);
                sw.AutoFlush = true;
                // TextFieldParser splits data rows and honours quoted fields, unlike the plain
                // split used for header validation. Lines starting with # are skipped as comments.
                using (TextFieldParser parser = new TextFieldParser(path))
                {
                    parser.CommentTokens = new string[] { "#" };
                    parser.SetDelimiters(new string[] { "," });
                    parser.HasFieldsEnclosedInQuotes = true;
                    // Discards the header row, whose column positions are already in h.
                    parser.ReadLine();
                    while (!parser.EndOfData)
                    {
                        // A 46-entry template in PAE column order. Entries such as "FirstName" are
                        // 3CX header names that will be filled from the row; every other entry is
                        // written as is, such as "rfc4733" for DTMF Mode at 26 and "udp" for
                        // Transport at 27. User Password and User Role (4 and 5) stay empty.
                        var P_cells = new string[]
                        { "FirstName", "LastName", "EmailAddress", "MobileNumber",
                            "", "", "Number", "Number", "AuthID","AuthPassword",
                            "1", "", "EnableVoicemail", "VMNoPin", "PIN", "no","no" ,"VMPlayCallerID", "0","VMPlayMsgDateTime", "1" ,"EmailMissedCalls", "RecordCalls",
                            "1", "0", "1",  "rfc4733", "udp","1","0","EnableSRTP", "AllowLanOnly","0","DisableExternalCalls",
                            "-1","1","Default_Outbound_Route", "1", "1", "1", "AllowOwnRecordings", "0","","inbound", "ringing","Default_Ext_Outbound Call Frequency"};//P_extension
                        var _3cxCells = parser.ReadFields();
                        Dictionary<string,string> headerValueDict = GetCellsValue(_3cxCells, h);
                        UpdateCellsVlaue(P_cells, headerValueDict);
                        // Index 31, Allow Remote Registration, was filled from AllowLanOnly, so
                        // the flag is flipped: "1" becomes "0" and "0" becomes "1". A blank or
                        // missing value becomes "0".
                        P_cells[31] = Reverse01(P_cells[31]);
                        //相加
                        string line = AddComma(P_cells);
                        sw.WriteLine(line);
                       
                    }
                }
            }
        }
        /// <summary>
        /// Used for both 3CX targets, so both produce the same 3CX_P_Contacts.csv. The 13 3CX
        /// contact fields fill columns 0–12 by name, and the address, Remark and Phonebook columns
        /// stay empty.
        /// </summary>
        public static void Contacts_3CXToP(string path, Dictionary<string,int> h)
        {
            using (StreamWriter sw = new StreamWriter(AppDomain.CurrentDomain.BaseDirectory + @"\output\" + "3CX_P_Contacts.csv"))
            {
                sw.WriteLine(headers_contacts_P);
                sw.AutoFlush = true;
                using (TextFieldParser parser = new TextFieldParser(path))
                {
                    parser.CommentTokens = new string[] { "#" };
                    parser.SetDelimiters(new string[] { "," });
                    parser.HasFieldsEnclosedInQuotes = true;
                    parser.ReadLine();
                    while (!parser.EndOfData)
                    {
                        
                        var _3cxCells = parser.ReadFields();
                        var P_cells = new string[]
                        {"FirstName", "LastName", "Company","Email",
                            "Business","Business2","BusinessFax",
                            "Mobile","Mobile2",
                            "Home","Home2","HomeFax",
                            "Other","","","","","","","" };
                        Dictionary<string,string> headerValueDict = GetCellsValue(_3cxCells, h);
                        UpdateCellsVlaue(P_cells, headerValueDict);
                        //相加
                        string line = AddComma(P_cells);
                        sw.WriteLine(line);
                    }
                }
            }


        }

        /// <summary>
        /// Same routing as Transfer3CXToPAE; contacts go to the shared Contacts_3CXToP.
        /// </summary>
        public static void Transfer3CXToPCE(ValidFilePathModel validFilePathModel)
        {
            switch (validFilePathModel.fileType)
            {
                case "3cx_extension":
                    Extensions_3CXToPCE(validFilePathModel.filepath, validFilePathModel.headerPositionDict);
                    break;
                case "3cx_contact":
                    Contacts_3CXToP(validFilePathModel.filepath, validFilePathModel.headerPositionDict);
                    break;
                default: break;
            }
        }

        /// <summary>
        /// Writes 3CX_PCE_Extensions.csv in the 44-column PCE layout. The template has no
        /// AllowLanOnly placeholder, so that 3CX column is not carried over and no cell is flipped.
        /// Every filled value, EnableVoicemail included, is copied exactly as the 3CX file holds
        /// it.
        /// </summary>
        public static void Extensions_3CXToPCE(string path, Dictionary<string, int> h)
        {
            using (StreamWriter sw = new StreamWriter(AppDomain.CurrentDomain.BaseDirectory + @"\output\" + "3CX_PCE_Extensions.csv"))
            {
                sw.WriteLine(headers_extensions_PCE);
                sw.AutoFlush = true;
                using (TextFieldParser parser = new TextFieldParser(path))
                {
                    parser.CommentTokens = new string[] { "#" };
                    parser.SetDelimiters(new string[] { "," });
                    parser.HasFieldsEnclosedInQuotes = true;
                    parser.ReadLine();
                    while (!parser.EndOfData)
                    {
                        //PBX配置extension格式
                        var P_cells = new string[]
                        { "FirstName", "LastName", "EmailAddress", "MobileNumber",
                            "", "", "Number", "Number", "AuthID","AuthPassword",
                            "1", "", "EnableVoicemail", "VMNoPin", "PIN", "no","no" ,"VMPlayCallerID", "0","VMPlayMsgDateTime", "1" ,"EmailMissedCalls", "RecordCalls",
                            "0", "1", "rfc4733", "udp","1","0","EnableSRTP","0","DisableExternalCalls",
                            "-1","1","Default_Outbound_Route", "1", "1", "1", "AllowOwnRecordings", "0","","inbound", "ringing","Default_Ext_Outbound Call Frequency"};
                        // Each row gets a new template, because UpdateCellsVlaue overwrites the
                        // placeholders. Reusing one array would leave no names to match on the
                        // next row.
                        var _3cxCells = parser.ReadFields();
                        Dictionary<string,string> headerValueDict = GetCellsValue(_3cxCells, h);
                        UpdateCellsVlaue(P_cells, headerValueDict);
                        //相加
                        string line = AddComma(P_cells);
                        sw.WriteLine(line);
                    }
                }
            }
        }
        
        
        

        


        
        /// <summary>
        /// Only "gs_extension" is handled here; SearchValidExcelFiles registers no GrandStream
        /// contact type.
        /// </summary>
        public static void TransferGSToPAE(ValidFilePathModel validFilePathModel)
        {
            switch (validFilePathModel.fileType)
            {
                case "gs_extension":
                    Extensions_GSToPAE(validFilePathModel.filepath,validFilePathModel.headerPositionDict);
                    break;
            }
        }
        /// <summary>
        /// Writes Grandstream_PAE_Extensions.csv, replacing any earlier file, with the same parser
        /// setup and header skip as the 3CX converters.
        /// </summary>
        public static void Extensions_GSToPAE(string path, Dictionary<string, int> h)
        {
            using (StreamWriter sw = new StreamWriter(AppDomain.CurrentDomain.BaseDirectory + @"\output\" + "Grandstream_PAE_Extensions.csv"))
            {
                sw.WriteLine(headers_extensions_PAE);
                sw.AutoFlush = true;
                using (TextFieldParser parser = new TextFieldParser(path))
                {
                    parser.CommentTokens = new string[] { "#" };
                    parser.SetDelimiters(new string[] { "," });
                    parser.HasFieldsEnclosedInQuotes = true;
                    parser.ReadLine();
                    while (!parser.EndOfData)
                    {
                        //初始化 PBX extension
                        var P_cells = new string[]
                         { "First Name", "Last Name", "Email Address", "Phone Number",
                            "User Password", "", "Extension", "Extension", "AuthID","SIP/IAX Password",
                            "Max Contacts", "Emergency Calls CallerID Number", "Enable Voicemail", "Skip Voicemail Password Verification",
                            "Voicemail Password", "no","no" ,"0","0", "0", "1" ,"Missed Call","0", "NAT","Enable Call Waiting","1",
                            "rfc4733", "udp","Enable Keep-alive","Enable T.38 UDPTL","SRTP","Strategy","0","0",
                            "-1","1","Default_Outbound_Route", "1", "1", "1","1","0","","inbound", "ringing","Default_Ext_Outbound Call Frequency"};//P_extension
                        var GSCells = parser.ReadFields();
                        //把值填充
                        Dictionary<string,string> headerValueDict = GetCellsValue(GSCells, h);
                        //修改
                        UpdateCellsVlaue(P_cells, headerValueDict);
                        //extension特殊处理
                        // An empty registration password falls back to the extension number at
                        // index 7. A missing column (" ") is not empty, so it is kept as is.
                        P_cells[9] = Empty_extensoin(P_cells[9], P_cells[7]);
                        // Yes/no text becomes 1/0 flags column by column: yesno_10 keeps the sense
                        // and yesno_01 inverts it. For example, Skip Voicemail Password
                        // Verification "yes" gives Voicemail PIN Authentication "0" at 13, and
                        // Enable Call Waiting "yes" gives All Busy Mode "0" at 24.
                        P_cells[12] = yesno_10(P_cells[12]);
                        P_cells[13] = yesno_01(P_cells[13]);
                        P_cells[21] = yesno_10(P_cells[21]);
                        P_cells[23] = yesno_10(P_cells[23]);
                        P_cells[24] = yesno_01(P_cells[24]);
                        // Index 28 is Qualify, taken from Enable Keep-alive. Index 29, T.38
                        // Support, goes through yesno_01, so "yes" there becomes "0".
                        P_cells[28] = yesno_10(P_cells[28]);
                        P_cells[29] = yesno_01(P_cells[29]);
                        P_cells[30] = yesno_10(P_cells[30]);
                        // Only a Strategy of exactly "Allow All" sets Allow Remote Registration to
                        // "1".
                        P_cells[31] = RemoteRegister_GS(P_cells[31]);

                        //相加
                        string line = AddComma(P_cells);

                        sw.WriteLine(line);


                    }
                }
            }
        }
       
        /// <summary>
        /// Only "gs_extension" reaches a converter; other keys do nothing.
        /// </summary>
        public static void TransferGSToPCE(ValidFilePathModel validFilePathModel)
        {
            switch (validFilePathModel.fileType)
            {
                case "gs_extension":
                    Extensions_GSToPCE(validFilePathModel.filepath, validFilePathModel.headerPositionDict);
                    break;
                default:
                    break;

            }
        }
        /// <summary>
        /// Writes Grandstream_PCE_Extensions.csv in the 44-column layout, with the same row flow as
        /// Extensions_GSToPAE.
        /// </summary>
        public static void Extensions_GSToPCE(string path, Dictionary<string, int> h)
        {
            using (StreamWriter sw = new StreamWriter(AppDomain.CurrentDomain.BaseDirectory + @"\output\" + "Grandstream_PCE_Extensions.csv"))
            {
                sw.WriteLine(headers_extensions_PCE);
                sw.AutoFlush = true;
                using (TextFieldParser parser = new TextFieldParser(path))
                {
                    parser.CommentTokens = new string[] { "#" };
                    parser.SetDelimiters(new string[] { "," });
                    parser.HasFieldsEnclosedInQuotes = true;
                    parser.ReadLine();
                    while (!parser.EndOfData)
                    {
                        //初始化 pbx extension
                        var P_cells = new string[]
                        {"First Name","Last Name","Email Address","Phone Number","User Password","",
                            "Extension","Extension","AuthID","SIP/IAX Password","Max Contacts","Emergency Calls CallerID Number","Enable Voicemail","Skip Voicemail Password Verification","Voicemail Password",
                            "no","no","0","0","0","1","Missed Call","0",
                            "Enable Call Waiting","1","rfc4733","udp","Enable Keep-alive","Enable T.38 UDPTL","SRTP","0","0",
                            "-1","1","Default_Outbound_Route","1","1","1","1","0","",
                            "inbound","ringing","Default_Ext_Outbound Call Frequency"};//P_extension
                        var GSCells = parser.ReadFields();
                        //把值填充
                        Dictionary<string,string> headerValueDict = GetCellsValue(GSCells, h);
                        //修改
                        UpdateCellsVlaue(P_cells, headerValueDict);
                        //extension特殊处理
                        P_cells[9] = Empty_extensoin(P_cells[9], P_cells[7]);
                        // The same flag conversions as the PAE variant, at PCE positions: 12, 13
                        // and 21 are unchanged, while 23, 27, 28 and 29 replace 24, 28, 29 and 30.
                        P_cells[12] = yesno_10(P_cells[12]);
                        P_cells[13] = yesno_01(P_cells[13]);
                        P_cells[21] = yesno_10(P_cells[21]);
                        P_cells[23] = yesno_01(P_cells[23]);
                        P_cells[27] = yesno_10(P_cells[27]);
                        P_cells[28] = yesno_01(P_cells[28]);
                        P_cells[29] = yesno_10(P_cells[29]);
                        //相加
                        string line = AddComma(P_cells);

                        sw.WriteLine(line);


                    }
                }
            }
        }


        

        /// <summary>
        /// Only "fb_extension" is handled; FreePBX has no contact type in SearchValidExcelFiles.
        /// </summary>
        public static void TransferFBToPAE(ValidFilePathModel validFilePathModel)
        {
            switch (validFilePathModel.fileType)
            {
                case "fb_extension":
                    Extensions_FBToPAE(validFilePathModel.filepath, validFilePathModel.headerPositionDict);
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Writes FreePBX_PAE_Extensions.csv. The whole FreePBX name goes into First Name while
        /// Last Name stays empty, and "extension" fills both Extension Number and Caller ID.
        /// </summary>
        public static void Extensions_FBToPAE(string path, Dictionary<string, int> h)
        {
            using (StreamWriter sw = new StreamWriter(AppDomain.CurrentDomain.BaseDirectory + @"\output\" + "FreePBX_PAE_Extensions.csv"))
            {
                sw.WriteLine(headers_extensions_PAE);
                sw.AutoFlush = true;
                using (TextFieldParser parser = new TextFieldParser(path))
                {
                    parser.CommentTokens = new string[] { "#" };
                    parser.SetDelimiters(new string[] { "," });
                    parser.HasFieldsEnclosedInQuotes = true;
                    parser.ReadLine();
                    while (!parser.EndOfData)
                    {
                        //初始化 PBX extension
                        var P_cells = new string[]
                         {"name","","voicemail_email","","","","extension","extension","id","secret","concurrency_limit","emergency_cid",
                            "voicemail_enable","1","voicemail_vmpwd","no","no","0","0","0","1","0","0"
                            ,"1","callwaiting_enable","1","dtmfmode","udp","1","0","0","0","0",
                            "0","-1","1","Default_Outbound_Route","1","1","1","1","0","","inbound","ringing","Default_Ext_Outbound Call Frequency"};//P_extension

                        var FBCells = parser.ReadFields();
                        Dictionary<string,string> headerValueDict = GetCellsValue(FBCells, h);

                        UpdateCellsVlaue(P_cells, headerValueDict);
                        //extension特殊处理
                        P_cells[12] = yesno_10(P_cells[12]);
                        // All Busy Mode at 24 becomes "1" only when callwaiting_enable is exactly
                        // ENABLED.
                        P_cells[24] = EnabledTo1(P_cells[24]);
                        // A dtmfmode column absent from the file leaves the single space from
                        // GetCellsValue, and that is replaced by rfc4733. An empty cell in a
                        // column that does exist is "", not " ", so it stays empty.
                        if (P_cells[26] == " ")
                        {
                            P_cells[26] = "rfc4733";
                        }
                        //相加
                        string line = AddComma(P_cells);
                        sw.WriteLine(line);
                    }
                }
            }
        }
        
        /// <summary>
        /// Only "fb_extension" reaches a converter; other keys do nothing.
        /// </summary>
        public static void TransferFBToPCE(ValidFilePathModel validFilePathModel)
        {
            switch (validFilePathModel.fileType)
            {
                case "fb_extension":
                    Extensions_FBToPCE(validFilePathModel.filepath, validFilePathModel.headerPositionDict);
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Writes FreePBX_PCE_Extensions.csv in the same way as the PAE variant, but without the
        /// fixed NAT column.
        /// </summary>
        public static void Extensions_FBToPCE(string path, Dictionary<string, int> h)
        {
            using (StreamWriter sw = new StreamWriter(AppDomain.CurrentDomain.BaseDirectory + @"\output\" + "FreePBX_PCE_Extensions.csv"))
            {
                sw.WriteLine(headers_extensions_PCE);
                sw.AutoFlush = true;
                using (TextFieldParser parser = new TextFieldParser(path))
                {
                    parser.CommentTokens = new string[] { "#" };
                    parser.SetDelimiters(new string[] { "," });
                    parser.HasFieldsEnclosedInQuotes = true;
                    parser.ReadLine();
                    while (!parser.EndOfData)
                    {
                        //初始化 pbx extension
                        var P_cells = new string[]
                         {"name","","voicemail_email","","","","extension","extension","id","secret","concurrency_limit","emergency_cid",
                            "voicemail_enable","1","voicemail_vmpwd","no","no","0","0","0","1","0"
                            ,"0","callwaiting_enable","1","dtmfmode","udp","1","0","0","0","0",
                            "-1","1","Default_Outbound_Route","1","1","1","1","0","","inbound","ringing","Default_Ext_Outbound Call Frequency"};//P_extension

                        var FBCells = parser.ReadFields();
                        Dictionary<string,string> headerValueDict = GetCellsValue(FBCells, h);
                        UpdateCellsVlaue(P_cells, headerValueDict);
                        //extension特殊处理
                        P_cells[12] = yesno_10(P_cells[12]);
                        // Index 23 becomes "1" only for the exact text ENABLED.
                        P_cells[23] = EnabledTo1(P_cells[23]);
                        // Same absent-column fallback as the PAE variant, at the shifted DTMF Mode
                        // index.
                        if (P_cells[25] == " ")
                        {
                            P_cells[25] = "rfc4733";
                        }
                        //相加
                        string line = AddComma(P_cells);
                        sw.WriteLine(line);
                    }
                }
            }
        }

        /// <summary>
        /// SAE/K2 contacts arrive under the shared "sce_contact" key and go to Contacts_SToP. Other
        /// keys fall through the switch with no output.
        /// </summary>
        public static void TransferSAEToPAE(ValidFilePathModel validFilePathModel)
        {
            switch (validFilePathModel.fileType)
            {
                case "sae_extension":
                    Extensions_SAEToPAE(validFilePathModel.filepath, validFilePathModel.headerPositionDict);
                    break;
                case "sce_contact":
                    Contacts_SToP(validFilePathModel.filepath, validFilePathModel.headerPositionDict);
                    break;
            }
        }

        /// <summary>
        /// Writes SAE_PAE_Extensions.csv. Only rows whose first field is exactly "SIP" are
        /// converted; any other row is skipped without an output line.
        /// </summary>
        public static void Extensions_SAEToPAE(string path, Dictionary<string, int> h)
        {
            using (StreamWriter sw = new StreamWriter(AppDomain.CurrentDomain.BaseDirectory + @"\output\" + "SAE_PAE_Extensions.csv"))
            {
                sw.WriteLine(headers_extensions_PAE);
                sw.AutoFlush = true;
                using (TextFieldParser parser = new TextFieldParser(path))
                {
                    parser.CommentTokens = new string[] { "#" };
                    parser.SetDelimiters(new string[] { "," });
                    parser.HasFieldsEnclosedInQuotes = true;
                    parser.ReadLine();
                    while (!parser.EndOfData)
                    {
                        var SAECells = parser.ReadFields();
                        // The test always reads the row's first field, whichever column the header
                        // map assigns to "SIP" data.
                        if (SAECells[0] == "SIP")
                        {
                            //初始化 P_extension格式
                            var P_cells = new string[]
                            { "username", "", "email", "mobile", "", "", "username", "callerid", "registername", "registerpassword", "maxregistrations", "", "hasvoicemail","1", "vmsecret","no","no","0","0","0","1","0","0",
                                "nat", "0", "allowbeingspy", "dtmfmode", "transport", "qualify", "t38support","enablesrtp", "remoteregister", "0", "1", "maxduration", "1", "Default_Outbound_Route", "1","1","1","1","0","","inbound","ringing", "Default_Ext_Outbound Call Frequency"};//P_extension
                            /*pbx1_call_waiting_busy_mode	null,变成0
                             */

                            // 把值填入  下标和表头对应
                            Dictionary<string,string> headerValueDict = GetCellsValue(SAECells, h);

                            // After filling, IP Phone Concurrent Registrations (index 10) is
                            // capped at 3: "5" becomes "3", while "2" stays. A non-number, such as
                            // a missing column's " ", stays as it is because TryParse fails.
                            UpdateCellsVlaue(P_cells, headerValueDict);
                            //extension特殊处理
                            if (Int32.TryParse(P_cells[10], out int maxRegistrations) && maxRegistrations > 3)
                                P_cells[10] = "3";
                            // Each SAE flag column holds yes/no text and keeps its sense through
                            // yesno_10: hasvoicemail 12, nat 23, allowbeingspy 25, qualify 28,
                            // t38support 29, enablesrtp 30, remoteregister 31.
                            P_cells[12] = yesno_10(P_cells[12]);
                            P_cells[23] = yesno_10(P_cells[23]);
                            
                            P_cells[25] = yesno_10(P_cells[25]);
                            P_cells[28] = yesno_10(P_cells[28]);
                            P_cells[29] = yesno_10(P_cells[29]);
                            P_cells[30] = yesno_10(P_cells[30]);
                            P_cells[31] = yesno_10(P_cells[31]);
                            //相加
                            string line = AddComma(P_cells);

                            sw.WriteLine(line);
                        }


                    }
                }
            }
        }
        
        /// <summary>
        /// Same routing as TransferSAEToPAE, with the PCE extension converter.
        /// </summary>
        public static void TransferSAEToPCE(ValidFilePathModel validFilePathModel)
        {
            switch (validFilePathModel.fileType)
            {
                case "sae_extension":
                    Extensions_SAEToPCE(validFilePathModel.filepath, validFilePathModel.headerPositionDict);
                    break;
                case "sce_contact":
                    Contacts_SToP(validFilePathModel.filepath, validFilePathModel.headerPositionDict);
                    break;
            }
        }

        /// <summary>
        /// Writes SAE_PCE_Extensions.csv with the same "SIP" row filter as the PAE variant. The PCE
        /// template has no nat or remoteregister placeholders, so those SAE columns are dropped.
        /// </summary>
        public static void Extensions_SAEToPCE(string path, Dictionary<string, int> h)
        {
            using (StreamWriter sw = new StreamWriter(AppDomain.CurrentDomain.BaseDirectory + @"\output\" + "SAE_PCE_Extensions.csv"))
            {
                sw.WriteLine(headers_extensions_PCE); 
                sw.AutoFlush = true;
                using (TextFieldParser parser = new TextFieldParser(path))
                {
                    parser.CommentTokens = new string[] { "#" };
                    parser.SetDelimiters(new string[] { "," });
                    parser.HasFieldsEnclosedInQuotes = true;
                    parser.ReadLine();
                    while (!parser.EndOfData)
                    {
                        //读取行
                        var SAECells = parser.ReadFields();
                        if (SAECells[0] == "SIP")
                        {
                            //初始化 P_extension格式
                            var P_cells = new string[]
                            { "username", "", "email", "mobile", "", "", "username", "callerid", "registername", "registerpassword", "maxregistrations", "", "hasvoicemail","1", "vmsecret","no","no","0","0","0","1","0","0",
                                "0", "allowbeingspy", "dtmfmode", "transport", "qualify", "t38support","enablesrtp", "0", "1", "maxduration", "1", "Default_Outbound_Route", "1","1","1","1","0","","inbound","ringing", "Default_Ext_Outbound Call Frequency"};//P_extension
                            /*pbx1_call_waiting_busy_mode	null,变成0
                             */
                            Dictionary<string,string> headerValueDict = GetCellsValue(SAECells, h);

                            // Same cap of 3 on index 10; for example, "8" becomes "3".
                            UpdateCellsVlaue(P_cells, headerValueDict);
                            //extension特殊处理
                            if (Int32.TryParse(P_cells[10], out int maxRegistrations) && maxRegistrations > 3)
                                P_cells[10] = "3";
                            // The yes/no columns at PCE positions are hasvoicemail 12,
                            // allowbeingspy 24, qualify 27, t38support 28 and enablesrtp 29.
                            P_cells[12] = yesno_10(P_cells[12]);
                            P_cells[24] = yesno_10(P_cells[24]);
                            P_cells[27] = yesno_10(P_cells[27]);
                            P_cells[28] = yesno_10(P_cells[28]);
                            P_cells[29] = yesno_10(P_cells[29]);

                            //相加
                            string line = AddComma(P_cells);

                            sw.WriteLine(line);
                        }
                        
                    }
                }
            }
        }

        /// <summary>
        /// Same routing shape as TransferSAEToPAE, keyed on "sce_extension".
        /// </summary>
        public static void TransferSCEToPAE(ValidFilePathModel validFilePathModel)
        {
            switch (validFilePathModel.fileType)
            {
                case "sce_extension":
                    Extensions_SCEToPAE(validFilePathModel.filepath, validFilePathModel.headerPositionDict);
                    break;
                case "sce_contact":
                    Contacts_SToP(validFilePathModel.filepath, validFilePathModel.headerPositionDict);
                    break;
            }
        }

        /// <summary>
        /// Writes SCE_PAE_Extensions.csv. Unlike the SAE converters, every data row is converted,
        /// with no "SIP" filter.
        /// </summary>
        public static void Extensions_SCEToPAE(string path, Dictionary<string, int> h)
        {
            using (StreamWriter sw = new StreamWriter(AppDomain.CurrentDomain.BaseDirectory + @"\output\" + "SCE_PAE_Extensions.csv"))
            {
                sw.WriteLine(headers_extensions_PAE);
                sw.AutoFlush = true;
                using (TextFieldParser parser = new TextFieldParser(path))
                {
                    parser.CommentTokens = new string[] { "#" };
                    parser.SetDelimiters(new string[] { "," });
                    parser.HasFieldsEnclosedInQuotes = true;
                    parser.ReadLine();
                    while (!parser.EndOfData)
                    {
                        //读取行
                        var SCECells = parser.ReadFields();
                       
                            //初始化 P_extension格式
                            var P_cells = new string[]
                            { "username", "", "email", "mobile", "", "", "username", "callerid", "registername", "registerpassword", "maxregistrations", "", "hasvoicemail", "1","vmsecret","no","no","0","0","0","1","0","0",
                                "0","0", "allowbeingspy", "dtmfmode", "transport", "qualify", "t38support", "enablesrtp","0","0" , "1","maxduration","1", "Default_Outbound_Route", "1","1","1","1","0","","inbound","ringing", "Default_Ext_Outbound Call Frequency"};//P_extension
                            /*pbx1_call_waiting_busy_mode	null,变成0
                             */
                            Dictionary<string,string> headerValueDict = GetCellsValue(SCECells, h);

                            // Index 10 is capped at 3 as in the SAE converters; a value of "3" or
                            // less, or non-numeric text, is left unchanged.
                            UpdateCellsVlaue(P_cells, headerValueDict);
                            //extension特殊处理
                            if (Int32.TryParse(P_cells[10], out int maxRegistrations) && maxRegistrations > 3)
                                P_cells[10] = "3";
                            // Only the columns filled from SCE yes/no data are converted: 12, 25,
                            // 28, 29 and 30.
                            P_cells[12] = yesno_10(P_cells[12]);
                            P_cells[25] = yesno_10(P_cells[25]);
                            P_cells[28] = yesno_10(P_cells[28]);
                            P_cells[29] = yesno_10(P_cells[29]);
                            P_cells[30] = yesno_10(P_cells[30]);


                            //相加
                            string line = AddComma(P_cells);
                            sw.WriteLine(line);
                    }
                }
            }
        }

        /// <summary>
        /// Routes SCE extensions and the shared contact type; any other key does nothing.
        /// </summary>
        public static void TransferSCEToPCE(ValidFilePathModel validFilePathModel)
        {
            switch (validFilePathModel.fileType)
            {
                case "sce_extension":
                    Extensions_SCEToPCE(validFilePathModel.filepath, validFilePathModel.headerPositionDict);
                    break;
                case "sce_contact":
                    Contacts_SToP(validFilePathModel.filepath, validFilePathModel.headerPositionDict);
                    break;
                default: break;
            }
        }

        /// <summary>
        /// Writes SCE_PCE_Extensions.csv using the same template and conversions as
        /// Extensions_SAEToPCE, without the "SIP" row filter.
        /// </summary>
        public static void Extensions_SCEToPCE(string path, Dictionary<string, int> h)
        {
            using (StreamWriter sw = new StreamWriter(AppDomain.CurrentDomain.BaseDirectory + @"\output\" + "SCE_PCE_Extensions.csv"))
            {
                sw.WriteLine(headers_extensions_PCE);
                sw.AutoFlush = true;
                using (TextFieldParser parser = new TextFieldParser(path))
                {
                    parser.CommentTokens = new string[] { "#" };
                    parser.SetDelimiters(new string[] { "," });
                    parser.HasFieldsEnclosedInQuotes = true;
                    parser.ReadLine();
                    while (!parser.EndOfData)
                    {
                        //读取行
                        var SCECells = parser.ReadFields();
                            //初始化 P_extension格式
                            var P_cells = new string[]
                            { "username", "", "email", "mobile", "", "", "username", "callerid", "registername", "registerpassword", "maxregistrations", "", "hasvoicemail","1","vmsecret","no","no","0","0","0","1","0","0",
                                "0", "allowbeingspy", "dtmfmode", "transport", "qualify", "t38support", "enablesrtp","0","1", "maxduration", "1", "Default_Outbound_Route", "1","1","1","1","0","","inbound","ringing", "Default_Ext_Outbound Call Frequency"};//P_extension
                            /*pbx1_call_waiting_busy_mode	null,变成0
                             */
                            Dictionary<string,string> headerValueDict = GetCellsValue(SCECells, h);

                            UpdateCellsVlaue(P_cells, headerValueDict);
                            // Same cap: a value above 3 becomes "3".
                            if (int.TryParse(P_cells[10], out int maxRegistrations) && maxRegistrations > 3)
                                P_cells[10] = "3";
                            // yes/no conversions at PCE positions 12, 24, 27, 28 and 29.
                            P_cells[12] = yesno_10(P_cells[12]);
                            P_cells[24] = yesno_10(P_cells[24]);
                            P_cells[27] = yesno_10(P_cells[27]);
                            P_cells[28] = yesno_10(P_cells[28]);
                            P_cells[29] = yesno_10(P_cells[29]);


                            //相加
                            string line = AddComma(P_cells);

                            sw.WriteLine(line);
                    }
                }
            }
        }

        /// <summary>
        /// Writes S_P_Contacts.csv for both SCE and SAE/K2 sources, so converting either one
        /// replaces the other's output. The 18 S contact fields fill columns 0–17, and Remark and
        /// Phonebook stay empty.
        /// </summary>
        public static void Contacts_SToP(string path,Dictionary<string,int> h)
        {
            using (StreamWriter sw = new StreamWriter(AppDomain.CurrentDomain.BaseDirectory + @"\output\" + "S_P_Contacts.csv"))
            {
                sw.WriteLine(headers_contacts_P);
                sw.AutoFlush = true;
                using (TextFieldParser parser = new TextFieldParser(path))
                {
                    parser.CommentTokens = new string[] { "#" };
                    parser.SetDelimiters(new string[] { "," });
                    parser.HasFieldsEnclosedInQuotes = true;
                    parser.ReadLine();
                    while (!parser.EndOfData)
                    {
                        
                        var STCells = parser.ReadFields();
                        // Placeholders follow the P contact column order, so Work Number, Work
                        // Number 2 and Work Fax fill Business Number, Business Number 2 and
                        // Business Fax (4–6).
                        var P_cells = new string[]
                        {"First Name","Last Name","Company","Email",
                        "Work Number","Work Number 2","Work Fax",
                        "Mobile","Mobile 2",
                        "Home","Home 2","Home Fax",
                        "Other","ZIP Code","Street","City","State","Country","",""
                        };
                        
                        Dictionary<string,string> headerValueDict = GetCellsValue(STCells, h);

                        UpdateCellsVlaue(P_cells, headerValueDict);
                        //相加
                        string line = AddComma(P_cells);
                        sw.WriteLine(line);
                    }
                }
            }


        }

        /// <summary>
        /// Only "pae_extension" is handled, the one type registered for a PAE/PSE source.
        /// </summary>
        public static void TransferPAEToPCE(ValidFilePathModel validFilePathModel)
        {
            switch (validFilePathModel.fileType)
            {
                case "pae_extension":
                    Extensions_PAEToPCE(validFilePathModel.filepath, validFilePathModel.headerPositionDict);
                    break;
                default: break;
            }
        }

        /// <summary>
        /// Writes PAEorPSE_PCE_Extensions.csv by copying values column by column under matching
        /// names. NAT and Allow Remote Registration have no PCE column and are dropped, and no
        /// value is converted.
        /// </summary>
        public static void Extensions_PAEToPCE(string path, Dictionary<string, int> h)
        {
            using (StreamWriter sw = new StreamWriter(AppDomain.CurrentDomain.BaseDirectory + @"\output\" + "PAEorPSE_PCE_Extensions.csv"))
            {
                sw.WriteLine(headers_extensions_PCE);
                sw.AutoFlush = true;
                using (TextFieldParser parser = new TextFieldParser(path))
                {
                    parser.CommentTokens = new string[] { "#" };
                    parser.SetDelimiters(new string[] { "," });
                    parser.HasFieldsEnclosedInQuotes = true;
                    parser.ReadLine();
                    while (!parser.EndOfData)
                    {
                        var PAECells = parser.ReadFields();
                        // Every placeholder is a PCE header name that also appears in the PAE
                        // list, so each cell takes the PAE value found under the same heading.
                        var P_cells = new string[]
                        {"First Name","Last Name","Email Address","Mobile Number","User Password","User Role",
                        "Extension Number","Caller ID","Registration Name","Registration Password","IP Phone Concurrent Registrations","Emergency Outbound Caller ID",
                        "Enable Voicemail","Voicemail PIN Authentication","Voicemail Access PIN","New Voicemail Notification","After Notification",
                        "Play Caller ID","Play Message Duration","Play Date and Time","Send email notification when the User Password is changed","Send email notifications on missed calls","Recording operation",
                        "All Busy Mode For Endpoints","Allow Being Monitored","DTMF Mode","Transport","Qualify","T.38 Support","SRTP",
                        "Disable Outbound Calls outside Business Hours","Disable Outbound Calls","Max Outbound Call Duration (s)","Disallow International Calls","Outbound Route Permission","Linkus Mobile Client",
                        "Linkus Desktop Client","Linkus Web Client","Allow the extension to view recordings","Call Popup URL","Popup URL","Communication Type","Trigger Event","Outbound Call Frequency Restriction"
                        };
                        
                        // Headers absent from the source file (position 888) come out as a single
                        // space, not an empty cell.
                        Dictionary<string,string> headerValueDict = GetCellsValue(PAECells, h);

                        UpdateCellsVlaue(P_cells, headerValueDict);
                        //相加
                        string line = AddComma(P_cells);
                        sw.WriteLine(line);
                    }
                }
            }
        }

        
    }
}
