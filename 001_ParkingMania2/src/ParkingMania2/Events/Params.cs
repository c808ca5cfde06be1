/*
 * General-purpose event arguments that carry an object, an int or a float, or all three at once.
 */
using System;

namespace ParkingMania2.Events
{
    public class Params : EventArgs
    {
        public object any;
        public int pInt;
        /// <summary>
        /// NaN by default, so a handler can tell that no float was supplied.
        /// </summary>
        public float pFloat = float.NaN;

        public Params(object val)
        {
            any = val;
        }

        public Params(bool val)
        {
            pInt = val ? 1 : 0;
        }

        public Params(int val)
        {
            pInt = val;
        }

        public Params(float val)
        {
            pFloat = val;
        }

        public Params(object valo, int vali, float valf)
        {
            any = valo;
            pInt = vali;
            pFloat = valf;
        }

        public Codes Code
        {
            // Reads pInt as a Codes value, so the bool and int constructors also set the code.
            get { return (Codes)pInt; }
        }
    }
}
