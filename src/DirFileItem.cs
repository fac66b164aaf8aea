/*
 * Plain row models for the list: DirFileItem holds one extracted folder or file, whose FIcon keys
 * into the shared icon cache, and IcoImage pairs an id with an image.
 */
using System;
using System.Windows.Media;

namespace DateNaChan
{
    class DirFileItem
    {
        public bool IsSelect { get; set; } = true;
        public int Id { get; set; }
        public int FIcon { get; set; }
        public string FileName { get; set; }
        public DateTime Date1 { get; set; }
        public DateTime Date2 { get; set; }
        public DateTime Date3 { get; set; }
        public string Attr { get; set; }
        public string Dir { get; set; }

    }

    class IcoImage
    {
        public int Id { get; set; }
        public ImageSource IconImg { get; set; }
    }
}
