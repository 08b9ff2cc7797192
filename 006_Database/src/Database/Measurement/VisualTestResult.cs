/*
 * Result type for VALUE_TYPES.ValueVisualInspection. It holds the inspection text and a flag
 * saying whether images go with it.
 */
using DataTypes.Enums;


namespace Database.Measurement
{
    public class VisualTestResult : TestResult
    {
        /// <summary>
        /// Only a yes/no flag is kept, and it starts false. No image data is stored in this class.
        /// </summary>
        private bool isImagesContains;
        private string VisualText = "";

        public VisualTestResult()
        {
            setMeasurmentType(VALUE_TYPES.ValueVisualInspection);
        }

        public bool getImagesContains()
        {
            return isImagesContains;
        }

        public void setImagesContains(bool imagesContains)
        {
            isImagesContains = imagesContains;
        }

        public void setVisualText(string visualText)
        {
            VisualText = visualText;
        }

        public string getVisualText()
        {
            return VisualText;
        }
    }
}
