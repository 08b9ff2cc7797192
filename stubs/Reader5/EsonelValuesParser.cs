// Stand-in for Reader5.PrzegladanieDanych.EsonelValuesParser (the maker's parser of Esonel result JSON), written from
// its callers. A result ("measures_json" of a results row) reads:
//   { "measure_key": "Rpe", "evaluate": "good", "date": "2024-05-01T10:00:00",
//     "values":  [ { "name": "RPeR", "value": 0.12, "unit": "Ohm", "max": 0.3, "min": null } ],
//     "options": { "RpeInOptions": "In200mA" } }
// Each value gives a VALUE (UNIT when it has a unit) measure, its limits MAX_VALUE measures named <name>_MAX/<name>_MIN;
// each option and the date ("MeasureDate") a TEXT measure.
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json.Linq;

namespace Reader5.PrzegladanieDanych
{
    public static class EsonelValuesParser
    {
        public class MeasureValue
        {
            public enum MeaserValueType { TEXT, UNIT, VALUE, MAX_VALUE }

            public string KeyName { get; set; }
            public string Value { get; set; }
            public string Unit { get; set; }
            public MeaserValueType Type { get; set; }
        }

        public class ResultExtract
        {
            public string Id { get; set; }
            public string MeasureKey { get; set; }
            public string Evaluate { get; set; }
            public List<MeasureValue> Measures { get; } = new List<MeasureValue>();
        }

        public static ResultExtract ParseeTelbetorJson(JObject json, string id)
        {
            var result = new ResultExtract
            {
                Id = id,
                MeasureKey = (string)json["measure_key"],
                Evaluate = (string)json["evaluate"] ?? string.Empty
            };
            if (json["date"] != null && json["date"].Type != JTokenType.Null)
                result.Measures.Add(new MeasureValue { KeyName = "MeasureDate", Value = Text(json["date"]), Type = MeasureValue.MeaserValueType.TEXT });
            if (json["values"] is JArray values)
            {
                foreach (JObject value in values)
                {
                    var name = (string)value["name"];
                    var unit = (string)value["unit"];
                    if (value["value"] != null && value["value"].Type != JTokenType.Null)
                        result.Measures.Add(new MeasureValue
                        {
                            KeyName = name,
                            Value = Text(value["value"]),
                            Unit = unit,
                            Type = string.IsNullOrEmpty(unit) ? MeasureValue.MeaserValueType.VALUE : MeasureValue.MeaserValueType.UNIT
                        });
                    foreach (var limit in new[] { "max", "min" })
                        if (value[limit] != null && value[limit].Type != JTokenType.Null)
                            result.Measures.Add(new MeasureValue
                            {
                                KeyName = name + "_" + limit.ToUpperInvariant(),
                                Value = Text(value[limit]),
                                Unit = unit,
                                Type = MeasureValue.MeaserValueType.MAX_VALUE
                            });
                }
            }
            if (json["options"] is JObject options)
                foreach (var option in options.Properties())
                    result.Measures.Add(new MeasureValue { KeyName = option.Name, Value = Text(option.Value), Type = MeasureValue.MeaserValueType.TEXT });
            return result;
        }

        private static string Text(JToken token)
        {
            switch (token.Type)
            {
                case JTokenType.Float:
                    return ((double)token).ToString(CultureInfo.InvariantCulture);
                case JTokenType.Date:
                    return ((System.DateTime)token).ToString("s", CultureInfo.InvariantCulture);
                case JTokenType.String:
                    return (string)token;
                default:
                    return token.ToString(Newtonsoft.Json.Formatting.None);
            }
        }
    }
}
