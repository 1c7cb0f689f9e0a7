/*
 * Pairs an integer Index with a text Label.
 */
using System;

namespace ObvaZo.Mobile.CxPool.Model
{
    public class SynchronizationInterval
    {
        public int Index { get; set; }
        public string Label { get; set; }
    }
}
