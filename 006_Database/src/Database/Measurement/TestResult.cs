/*
 * Base class for every measurement result. It holds the record ID, TES_ID, the measurement type,
 * the verdict and a date. Each subclass sets its own VALUE_TYPES in its constructor, so a plain
 * TestResult keeps ValueNaN. Both IDs start at -1 and the verdict starts at EVALUATION.NONE until
 * a caller sets them.
 */
using DataTypes.Enums;
using System;

namespace Database.Measurement
{
    public class TestResult
    {
        private int ID = -1;
        private int TES_ID = -1;
        private VALUE_TYPES MeasurmentType = VALUE_TYPES.ValueNaN;
        private EVALUATION VAL_Verdict = EVALUATION.NONE;
        private DateTime VAL_DateTime;

        public TestResult()
        {
            // new DateTime() is the default value, equal to DateTime.MinValue, so a result that is
            // never given a date carries that minimum rather than the current time.
            setDateTime(new DateTime());
        }

        public DateTime getDateTime()
        {
            return VAL_DateTime;
        }

        public void setDateTime(DateTime date)
        {
            VAL_DateTime = date;
        }

        public int getID()
        {
            return ID;
        }

        public void setID(int ID)
        {
            this.ID = ID;
        }

        public int getTES_ID()
        {
            return TES_ID;
        }

        public void setTES_ID(int TES_ID)
        {
            this.TES_ID = TES_ID;
        }


        public VALUE_TYPES getMeasurmentType()
        {
            return MeasurmentType;
        }

        public void setMeasurmentType(VALUE_TYPES measurmentType)
        {
            MeasurmentType = measurmentType;
        }

        public EVALUATION getVAL_Verdict()
        {
            return VAL_Verdict;
        }

        public void setVAL_Verdict(EVALUATION VAL_Verdict)
        {
            this.VAL_Verdict = VAL_Verdict;
        }
    }
}
