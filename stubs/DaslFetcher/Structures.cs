// Stand-in for the meter maker's DaslFetcher library (meter communication, not to be had here):
// the file structures that the configurator and its host exchange, and that PAT Analyze's meter sender hands on.
// The "meter" is the files the host or the user hands over.
namespace DaslFetcher.Structures
{
    /// <summary>One file handed between the host and the configurator.</summary>
    public class FilesStructure
    {
        public FileParameters FileInformation;
        public Base.MemoryStructure.MemoryType StructureType;
        /// <summary>The host deletes this file from the meter.</summary>
        public bool Delete;
        /// <summary>The host overwrites the file on the meter.</summary>
        public bool Overwrite;
        /// <summary>Where on the meter the file goes; null: where it came from.</summary>
        public string Destinition;
    }

    public class FileParameters
    {
        public enum FileType { file, function, standard, Auto_OME, Auto_USER, Procedure, AutoTestProcedure }

        public string Path;
        public FileType Type;
    }
}

namespace DaslFetcher.Structures.Base
{
    public class MemoryStructure
    {
        public enum MemoryType { autoProcedures, fileSettings }
    }
}
