/*
 * Compares file names piece by piece so that numbered names sort in numeric order. At each step it
 * either consumes a whole run of digits from both strings and compares the runs as numbers, or
 * compares one non-digit character of each without regard to case. The first difference decides
 * the result.
 */
using System;
using System.Collections.Generic;

namespace TALTANOR.DataManagement.VisualComponents
{
    /// <summary>
    /// Orders file names by file number: runs of digits compare as numbers ("b2" before "b10"),
    /// the rest without regard to case.
    /// </summary>
    public class FileNameNaturalComparer : IComparer<string>
    {
        public int Compare(string x, string y)
        {
            // A null name compares as the empty string, so null and "" are equal and both sort
            // before any other name.
            x = x ?? string.Empty;
            y = y ?? string.Empty;
            int ix = 0, iy = 0;
            while (ix < x.Length && iy < y.Length)
            {
                if (char.IsDigit(x[ix]) && char.IsDigit(y[iy]))
                {
                    int sx = ix, sy = iy;
                    while (ix < x.Length && char.IsDigit(x[ix])) ix++;
                    while (iy < y.Length && char.IsDigit(y[iy])) iy++;
                    // Leading zeros are dropped, so "007" and "7" compare equal, and a run of
                    // zeros alone becomes empty.
                    string nx = x.Substring(sx, ix - sx).TrimStart('0');
                    string ny = y.Substring(sy, iy - sy).TrimStart('0');
                    // Once the zeros are gone, the longer run is the bigger number, so no parse is
                    // needed and no run length can overflow. For example, "10" against "9" is 2
                    // against 1 digits, so "b10" sorts after "b9".
                    int result = nx.Length != ny.Length ? nx.Length.CompareTo(ny.Length) : string.CompareOrdinal(nx, ny);
                    if (result != 0)
                        return result;
                }
                else
                {
                    int result = string.Compare(x[ix].ToString(), y[iy].ToString(), StringComparison.OrdinalIgnoreCase);
                    if (result != 0)
                        return result;
                    ix++;
                    iy++;
                }
            }
            // If one name ran out first, the name with characters left sorts later, so "b2" comes
            // before "b2a".
            return (x.Length - ix).CompareTo(y.Length - iy);
        }
    }
}
