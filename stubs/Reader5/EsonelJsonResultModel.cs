// Stand-in for Reader5.DataTypes.EsonelJsonResultModel (the maker's model of Esonel result JSON): the visual-test
// checkbox list an Esonel result holds as JSON text.
namespace Reader5.DataTypes
{
    public class EsonelJsonResultModel
    {
        public class VisualTestMeasure
        {
            public string Description { get; set; }
            public string TestResult { get; set; }
        }
    }
}
