/*
 * A bare GUID and description pair.
 */
using System;

namespace mFAP.Models
{
    public class Specification
    {
        public Guid Guid { get; set; }
        public String Description { get; set; }
    }
}
