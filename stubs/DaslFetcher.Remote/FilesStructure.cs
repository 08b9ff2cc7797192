// Stand-in for DaslFetcher.Structures (the maker's description of a file read from a meter), as 007's meter sender uses it.
namespace DaslFetcher.Structures
{
    public class FileParameters
    {
        public enum FileType { file, directory }
        public string Path { get; set; }
        public FileType Type { get; set; }
    }

    public class FilesStructure
    {
        public FileParameters FileInformation { get; set; }
    }
}
