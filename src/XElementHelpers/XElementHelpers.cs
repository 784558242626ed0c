/*
 * Extension methods that read XML elements and attributes as typed values without failing on a
 * missing node. A null node or empty text gives a default (0, false, a fixed date or an empty
 * string); other text goes through Convert, which throws when it cannot parse.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Xml.Linq;

namespace XElementHelpers
{
    public static class XElementHelpers
    {
        public static int ToInt0(this XElement dt)
        {
            if (dt == null || dt.Value == null || dt.Value == "")
            {
                return 0;
            }
            else
            {
                return Convert.ToInt32(dt.Value);
            }
        }

        public static int ToInt0(this XAttribute dt)
        {
            if (dt == null || dt.Value == null || dt.Value == "")
            {
                return 0;
            }
            else
            {
                return Convert.ToInt32(dt.Value);
            }
        }

        public static double ToDouble0(this XElement dt)
        {
            if (dt == null || dt.Value == null || dt.Value == "")
            {
                return 0;
            }
            else
            {
                // Invariant culture keeps a period as the decimal separator whatever the phone's
                // region, so '2.5' always reads as 2.5.
                return Convert.ToDouble(dt.Value, System.Globalization.CultureInfo.InvariantCulture);
            }
        }

        public static bool ToBool(this XElement dt)
        {
            if (dt == null || dt.Value == null || dt.Value == "")
            {
                return false;
            }
            else
            {
                // Accepts true or false in any letter case; other text such as 1 throws.
                return Convert.ToBoolean(dt.Value);
            }
        }


        public static bool ToBool(this XAttribute dt)
        {
            if (dt == null || dt.Value == null || dt.Value == "")
            {
                return false;
            }
            else
            {
                return Convert.ToBoolean(dt.Value);
            }
        }

        public static DateTime ToDate(this XElement dt)
        {
            if (dt == null || dt.Value == null || dt.Value == "")
            {
                // The fallback date is parsed from a literal with the current culture.
                return Convert.ToDateTime("1 Jan 2000");
            }
            else
            {
                return Convert.ToDateTime(dt.Value);
            }
        }

        /// <summary>
        /// Only a missing node gives an empty string; an element that exists returns its text,
        /// including the text of nested elements.
        /// </summary>
        public static string ToStringNull(this System.Xml.Linq.XElement dt)
        {
            if (dt == null)
            {
                return "";
            }
            else
            {
                return dt.Value;
            }
        }

        public static string ToStringNull(this System.Xml.Linq.XAttribute dt)
        {
            if (dt == null)
            {
                return "";
            }
            else
            {
                return dt.Value;
            }
        }
    }
}
