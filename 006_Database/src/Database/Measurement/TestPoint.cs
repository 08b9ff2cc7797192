/*
 * One tested point: its own ID, the TreeID it belongs to, when and by whom it was tested, with
 * which meter, an overall evaluation, and the list of TestResult objects recorded for it. IDs
 * start at -1 and the evaluation starts at NONE until set. The results list exists from
 * construction, so results can be added straight away through getTestsList.
 */
using DataTypes.Enums;
using System;
using System.Collections.Generic;

namespace Database.Measurement
{
    public class TestPoint
    {
        private int ID = -1;
        private int TreeID = -1;
        /// <summary>
        /// The initializer runs at construction, so an unset test date is the local clock at the
        /// moment the object was created. TestResult instead defaults to the zero DateTime.
        /// </summary>
        private DateTime TestData = DateTime.Now;
        private EVALUATION Evaluate = EVALUATION.NONE;
        private string Inspector = "";
        private string Meter = "";
        private string Description = "";
        private List<TestResult> testsList;
        private bool IsOk;

        public TestPoint()
        {
            testsList = new List<TestResult>();
        }

        public int getID()
        {
            return ID;
        }

        public void setID(int ID)
        {
            this.ID = ID;
        }

        public int getTreeID()
        {
            return TreeID;
        }

        public void setTreeID(int treeID)
        {
            TreeID = treeID;
        }

        public DateTime getTestData()
        {
            return TestData;
        }

        public void setTestData(DateTime testData)
        {
            TestData = testData;
        }

        public EVALUATION getEvaluate()
        {
            return Evaluate;
        }

        public void setEvaluate(EVALUATION evaluate)
        {
            Evaluate = evaluate;
        }

        public string getInspector()
        {
            return Inspector;
        }

        public void setInspector(string inspector)
        {
            Inspector = inspector;
        }

        public string getMeter()
        {
            return Meter;
        }

        public void setMeter(string meter)
        {
            Meter = meter;
        }

        public string getDescription()
        {
            return Description;
        }

        public void setDescription(string description)
        {
            Description = description;
        }

        /// <summary>
        /// Returns the list itself, not a copy, so items added to or removed from the returned list
        /// change this point's results.
        /// </summary>
        public List<TestResult> getTestsList()
        {
            return testsList;
        }

        /// <summary>
        /// Stores the reference exactly as passed. A null is not replaced with an empty list, so
        /// getTestsList would then return null.
        /// </summary>
        public void setTestsList(List<TestResult> testsList)
        {
            this.testsList = testsList;
        }
    }
}
