/*
 * A sealed row of string fields for a general report: id, localization, test date, next test date
 * and evaluation, with dates held as text.
 */
using System;
using Domain.Client;
using DataTypes.Enums;

namespace MVVM.CustomControls
{
    public sealed class GeneralRaportExtension
    {
        public String Id { get; set; }
        public String Localization { get; set; }
        public String TestDate { get; set; }
        public String NextTestDate { get; set; }
        public String Evaluation { get; set; }
    }
}
