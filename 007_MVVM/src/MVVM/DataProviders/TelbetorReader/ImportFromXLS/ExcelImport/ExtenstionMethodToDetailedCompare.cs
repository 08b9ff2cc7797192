/*
 * Compares two objects of one type property by property and returns a Variance for each value that
 * differs. Only properties whose names match an XLSTypes key in the column map are checked, and
 * the client and device ID keys are left out. A null first object yields an empty list; any
 * exception is logged and rethrown.
 */
using DataTypes.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace MVVM.DataProviders.TelbetorReader.ImportFromXLS.ExcelImport
{
    public static class ExtenstionMethodToDetailedCompare
    {
        public static List<Variance> DetailedCompare<T>(this T valueOne, T valueTwo, Dictionary<XLSTypes, string> _traitWithSelectedXLSColumn)
        {
            try
            {
                var variances = new List<Variance>();
                if (valueOne != null)
                {
                    List<PropertyInfo> properties = new List<PropertyInfo>();
                    properties = valueOne.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).ToList();

                    _traitWithSelectedXLSColumn = _traitWithSelectedXLSColumn.Where(k => k.Key != XLSTypes.ClientId && k.Key != XLSTypes.DeviceId).ToDictionary(x => x.Key, x => x.Value);

                    foreach (PropertyInfo info in properties)
                    {
                        // Enum.Parse throws for a property name that is not an XLSTypes member, so
                        // every property of T, static and non-public ones included, must carry
                        // such a name.
                        if (_traitWithSelectedXLSColumn.ContainsKey((XLSTypes)Enum.Parse(typeof(XLSTypes), info.Name)))
                        {
                            var variance = new Variance();
                            variance.NameOfTrait = (XLSTypes)Enum.Parse(typeof(XLSTypes), info.Name);
                            variance.ValueFromDataBase = info.GetValue(valueOne);
                            variance.ValueFromXLS = info.GetValue(valueTwo);
                            // Two nulls count as equal, so they produce no variance.
                            if (!Object.Equals(variance.ValueFromDataBase, variance.ValueFromXLS))
                            {
                                variances.Add(variance);
                            }
                        }
                    }

                }

                return variances;
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                throw;
            }
        }
    }
}
