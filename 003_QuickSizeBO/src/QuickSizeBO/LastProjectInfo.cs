/*
 * Records a project's id, name, path and last update time, with no behaviour of its own.
 */
using System;

namespace QuickSizeBO
{
    public class LastProjectInfo
    {
        public int id { get; set; }
        public string name { get; set; }
        public DateTime last_update { get; set; }
        public string path { get; set; }
    }
}
