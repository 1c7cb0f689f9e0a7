/*
 * Person extends Material with a number, address and owning Mandant.
 */
using System;

namespace mFAP.Models
{
    public class Person : Material
    {
        public String Number { get; set; }
        public String Address { get; set; }
        public Mandant Mandant { get; set; }
        public String NumberAndPerson 
        {
            get
            {
                // If Number is "12" and Name is "X", this gives "12 X", and a null Number gives "
                // X" because concatenation treats null as empty.
                return Number + " " + Name;
            }
        }            
    }   
}
