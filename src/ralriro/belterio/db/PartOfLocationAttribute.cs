/*
 * Custom attribute that records a single Location passed to its constructor.
 */
using System;

namespace ralriro.belterio.db
{
    public class PartOfLocationAttribute : Attribute
    {
        public Location location;

        public PartOfLocationAttribute(Location loc)
        {
            location = loc;
        }
    }
}
