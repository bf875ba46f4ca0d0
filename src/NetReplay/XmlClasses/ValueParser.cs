/*
 * Turns comma-separated text from the XML into Unity values: colors, vectors and track samples.
 * Vector parsing puts the third field into y and the second field into z. Float fields use the
 * invariant culture, so a dot is always the decimal separator whatever the system locale.
 */
using System;
using System.Globalization;
using UnityEngine;

namespace NetReplay.XmlClasses
{
    public static class ValueParser
    {
        /// <summary>
        /// Expects three byte values such as "0,128,255", and alpha is always 255; values outside 0
        /// to 255, or fewer than three parts, throw.
        /// </summary>
        public static Color ParseColor(string s)
        {
            var rgb = s.Split(',');
            return new Color32(Byte.Parse(rgb[0]), Byte.Parse(rgb[1]), Byte.Parse(rgb[2]), byte.MaxValue);
        }

        /// <summary>
        /// Truncates rather than rounds, so a channel of 0.999 gives 254.
        /// </summary>
        public static string ColorToString(Color color)
        {
            var r = (int)(color.r * 255);
            var g = (int)(color.g * 255);
            var b = (int)(color.b * 255);
            return r.ToString() + "," + g.ToString() + "," + b.ToString();
        }

        public static Vector3 ParseVector3(string s)
        {
            var xyz = s.Split(',');
            return new Vector3(
            Single.Parse(xyz[0], CultureInfo.InvariantCulture),
                Single.Parse(xyz[2], CultureInfo.InvariantCulture),
                Single.Parse(xyz[1], CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Splits on both \n and \r with empty entries removed, so CRLF line ends and blank lines
        /// are skipped; each remaining line becomes one TrackItem.
        /// </summary>
        public static TrackItem[] ParseTrack(string track)
        {
            return Array.ConvertAll(
                track.Split(new[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries),
                s => ParseTrackItem(s));
        }

        public static TrackItem ParseTrackItem(string s)
        {
            var p = s.Split(',');
            // The first field is a frame at 25 per second, so "50,1.5,2.0" gives 2 seconds and
            // position (1.5, 0, 2.0). A fourth field, when present, becomes y. Only exactly eight
            // fields add a target and a fov.
            var time = int.Parse(p[0]) / 25f;

            var position = new Vector3(
                Single.Parse(p[1], CultureInfo.InvariantCulture),
                p.Length > 3 ? Single.Parse(p[3], CultureInfo.InvariantCulture) : 0,
                Single.Parse(p[2], CultureInfo.InvariantCulture));
            if (p.Length == 8)
            {
                var target = new Vector3(
                    Single.Parse(p[4], CultureInfo.InvariantCulture),
                    Single.Parse(p[6], CultureInfo.InvariantCulture),
                    Single.Parse(p[5], CultureInfo.InvariantCulture));
                var fov = Single.Parse(p[7], CultureInfo.InvariantCulture);

                return new TrackItem(time, position, target, fov);
            }
            else
                return new TrackItem(time, position);
        }
    }
}
