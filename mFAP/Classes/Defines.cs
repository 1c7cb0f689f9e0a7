/*
 * Holds a shared static GUID for marking a root container as not assigned.
 */
using System;

namespace mFAP.Classes
{
    public class Defines
    {
        public Defines()
        {
        }

        /// <summary>
        /// This is a public static field, not a const or readonly value, so any code can reassign
        /// it.
        /// </summary>
        public static Guid rootContainerNotAssigned = new Guid("d2375f70-9257-4330-b8e0-50d2ca5c6837");
    }
}
