/*
 * Reflection helpers: a base-class test, and the name of the calling method.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Utils.Reflection
{
    public class DotNetUtils
    {
        public static bool IsDerivedClass(Type ancestor, Type descendant)
        {
            // IsSubclassOf already checks the whole base chain. A type is not its own subclass, so
            // passing the same type twice gives false.
            bool derived = (descendant.IsSubclassOf(ancestor));

            if (!derived)
            {
                Type parent_type = descendant.BaseType;

                if (parent_type != null)
                    derived = IsDerivedClass(ancestor, parent_type);
            }

            return derived;
        }

        //----------------------

        // https://stackoverflow.com/questions/2652460/c-sharp-how-to-get-the-name-of-the-current-method-from-code

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetCurrentMethodName()
        {
            var st = new StackTrace();
            // Frame 0 is this method and frame 1 is its caller. NoInlining keeps this method as a
            // frame of its own.
            var sf = st.GetFrame(1);

            return sf.GetMethod().Name;
        }
    }
}
