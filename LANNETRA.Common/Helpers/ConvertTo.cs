/*
 * Gathers conversion helpers: a per-element list mapping to local models, a fixed date format, and
 * a reflection-based property copy between objects of possibly different types. CopyObject matches
 * properties by name and writes only when the destination property can take the source value.
 */
using LANNETRA.Common.Models.Local;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace LANNETRA.Common.Helpers
{
    public static class ConvertTo
    {
        public static List<LANNETRALocalModel> LANNETRALocalModel(List<Models.LANNETRAModel> model)
        {
            // Yields one new LANNETRALocalModel per input element, in input order; a null list
            // makes Select throw.
            return model.Select(s => new LANNETRALocalModel
            {
            }).ToList();
        }
        public static string GetDateString(DateTime date)
        {
            // Day, month, four-digit year, then 24-hour time with seconds; each ':' follows the
            // current culture's time separator.
            return date.ToString("dd-MM-yyyy HH:mm:ss");
        }
        public static class CopyClass
        {
            /// <Summary>
            /// Copy the value of the properties of the source object to the variable we want to change
            /// The copy will be made if the property of the destination object exists
            /// and is accessible for writing
            /// </Summary>
            public static void CopyObject<T>(object sourceObject, ref T destObject)
            {
                //  If either the source, or destination is null, return
                if (sourceObject == null || destObject == null)
                    return;

                //  Get the type of each object
                Type sourceType = sourceObject.GetType();
                // Uses the runtime type of destObject, not T, so properties declared on a derived
                // type are also found.
                Type targetType = destObject.GetType();

                //  Loop through the source properties
                foreach (PropertyInfo p in sourceType.GetProperties())
                {
                    //  Get the matching property in the destination object
                    PropertyInfo targetProperty = targetType.GetProperty(p.Name);
                    //  If there is none, it is not writable or it is of another type, skip
                    if (targetProperty == null || !targetProperty.CanWrite || !targetProperty.PropertyType.IsAssignableFrom(p.PropertyType))
                        continue;

                    //  Set the value in the destination
                    targetProperty.SetValue(destObject, p.GetValue(sourceObject, null), null);
                }
            }
        }
    }
}
