/*
 * Carries the options for a print run: flags for including the last test, child objects and legal
 * conformity, a date range, the selected Tree, checkbox settings, a pass/fail filter, the
 * inspector, demand number, measurement type and danger info. Nothing here checks StartDate
 * against EndDate, and the lists and filter start null.
 */
using Domain.Client;
using System;
using System.Collections.Generic;
using Domain.Settings;
using DataTypes.Enums;

namespace MVVM.CustomControls
{
    public class PrintSettingExtension
    {
        public bool                         IncludeLastTest { get; set; }
        public bool                         IncludeChildObject { get; set; }
        public bool                         InAccordanceWithLaw { get; set; } 
        public DateTime                     StartDate { get; set; }
        public DateTime                     EndDate { get; set; }
        public Tree                         TreeSelected { get; set; }
        public List<CheckBoxExtended>       Settings { get; set; }
        public PrintFilter                  Filter { get; set; }
        public Person                       Inspector { get; set; }
        public string                       DemandNumber { get; set; }
        public String                       MeasurementType { get; set; }
        public List<DANGER_INFO_EVALUATE>   DangerInfo { get; set; }
    }
}
