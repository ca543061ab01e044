/*
 * Custom attribute that stores one Location, given through its constructor.
 */
using System;

namespace ralriro.belterio.db
{
    public class EnteredFromAttribute : Attribute
    {
        public Location location;

        public EnteredFromAttribute(Location loc)
        {
            location = loc;
        }
    }
}
