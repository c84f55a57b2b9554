/*
 * Holds one file that passed the search: its type, its path, and a map from header text to
 * position, which is passed on to generation.
 */
using System.Collections.Generic;

namespace Talbefen.Support.PBXMigrationTool.Models
{
    public class ValidFilePathModel
    {
        public string fileType;
        public string filepath;
        public Dictionary<string, int> headerPositionDict;
        public ValidFilePathModel(string type, string path, Dictionary<string, int> dict)
        {
            fileType = type;
            filepath = path;
            headerPositionDict = dict;
        }
    }
}
