/*
 * Remembers recently added strings in space-separated buffers and reports whether a string was
 * added lately. Only Add checks the clock: once 60 minutes have passed since the last swap, Buffer
 * is replaced by the entries added since that swap, so each entry stays findable for at least one
 * full window.
 */
using System;
using System.Web;
using System.Runtime.CompilerServices;

namespace MyDLL
{
    public class MyBuffer
    {
        const int ChangeTime = 60;

        static string Buffer = "";
        static string NewBuffer = "";
        static DateTime LastRun = System.DateTime.Now;

        [MethodImpl(MethodImplOptions.Synchronized)]
        public static void Add(string s)
        {
            Buffer = s + " " + Buffer; //system
            NewBuffer = s + " " + NewBuffer;

            if (LastRun.AddMinutes(ChangeTime) < System.DateTime.Now)
            {
                Buffer = NewBuffer;
                NewBuffer = "";
                LastRun = System.DateTime.Now;
            }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public static bool Exists(string s)
        {
            // Padding with spaces matches whole tokens: Buffer "ab c " becomes " ab c ", which
            // finds "ab" but not "b".
            if ((" " + Buffer).IndexOf(" " + s + " ") >= 0)
            {
                return true;
            }
            return false;
        }

    }
}
