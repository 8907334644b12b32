/*
 * Given a message string, reports whether it matches a filter.
 */
using System;

namespace bugspots.net
{
    public interface IBugSpotsModelFilter
    {
        bool IsMatch(String a_message);
    }
}
