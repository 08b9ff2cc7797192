// Stand-in for Reader5.ReaderSettings (the maker's meter reader library): which meters the reader/sender looks for
// and where files read from a meter are put.
using System.Collections.Generic;

namespace Reader5
{
    public class ReaderSettings
    {
        public enum DetectionType { GROUPBASEDON, TYPEBASEDON }

        public enum MeterGroup { PAT5, PAT6 }

        public enum MeterModel
        {
            PAT360, PAT360__9020, PAT361__3030, PAT511__5511, PAT511__5512, PAT511__5521, PAT512__5513, PAT512__5514,
            PAT512__5522, PAT513__5523, PAT514__5524, PAT520, PAT520__9015, PAT521__3025, PAT522__3022, PAT530, PAT616,
            PAT631, PAT931, ELS, PAT80, PAT81, PAT82, PAT86, PAT800, PAT805, PAT806, PAT810, PAT815
        }

        public DetectionType SearchType { get; set; }
        public List<MeterGroup> SearchGroup { get; set; } = new List<MeterGroup>();
        public List<MeterModel> SearchList { get; set; } = new List<MeterModel>();
        public string DefaultOutputDirectory { get; set; }
    }
}
