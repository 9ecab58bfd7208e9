/*
 * Stateless array helpers that copy slices, sum integers, find a subsequence and test byte buffers
 * for ASCII text or equality. Summation and the index-only SubArray need non-null input. The other
 * methods return an empty array, -1 or false for null input. IsTextArrayAndValidXmlValue builds on
 * IsAsciiArray.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using System.Text.RegularExpressions;

namespace Utils
{
    public static class Arrays
    {
        public static T[] SubArray<T>(this T[] data, int index, int length)
        {
            T[] result;
            // Null data, a start at or past the end, or a non-positive length all yield an empty
            // array.
            bool notEmpty = ((null != data) && (index < data.Length) && (length > 0));
            
            if (notEmpty == false)
            {
                result = new T[0];
            }
            else
            {
                // Clamps the count to what remains: for 5 elements, index 3 and length 10, only 2
                // elements are copied.
                length = Math.Min(data.Length - index, length);

                result = new T[length];
                Array.Copy(data, index, result, 0, length);
            }

            return result;
        }

        public static T[] SubArray<T>(this T[] data, int index)
        {
            // Copies from index to the end; data must not be null here, since its Length is read
            // before the counted form's null check.
            return SubArray(data, index, data.Length - index);
        }

        public static int Summation(int[] numbers)
        {
            int result = 0;

            for (int i = 0; i < numbers.Length; i++)
            {
                result += numbers[i];
            }

            return result;
        }

        public static int GetSequencePos<T>(T[] haystack, T[] needle)
        {
            bool found = false;
            int i, p = -1;

            if ((null != haystack) && (null != needle))
            {
                // Tries each start where the whole needle still fits and stops at the first full
                // match, so {1,2,3,2,3} with {2,3} gives 1; an empty needle matches at 0.
                for (i = 0; (i + needle.Length <= haystack.Length) && (false == found); i++)
                {
                    found = true;

                    for (int j = 0; (j < needle.Length) && (true == found); j++)
                    {
                        if (false == haystack[i + j].Equals(needle[j]))
                        {
                            found = false;
                        }
                    }

                    if (true == found)
                    {
                        p = i;
                    }
                }
            }

            return p;
        }

        public static bool IsAsciiArray(byte[] data)
        {
            byte[] testArray;
            string testString;
            int i;
            bool retVal = false;

            // Zero bytes and empty input are rejected at once; the rest must survive an ASCII
            // decode and re-encode unchanged, which fails for any byte above 0x7F because it
            // decodes to a replacement character.
            if ((null != data) && (data.Length > 0) && (-1 == Array.IndexOf(data, (byte)0)))
            {
                testString = Encoding.ASCII.GetString(data);
                testArray = Encoding.ASCII.GetBytes(testString);

                if (data.Length == testArray.Length)
                {
                    retVal = true;

                    for (i = 0; (i < data.Length) && (true == retVal); i++)
                    {
                        if (data[i] != testArray[i])
                            retVal = false;
                    }
                }
            }

            return retVal;
        }

        public static bool IsTextArrayAndValidXmlValue(byte[] data)
        {
            String text;
            string cleanString;
            bool retVal = false;

            if (IsAsciiArray(data))
            {
                text = Encoding.ASCII.GetString(data);
                string regexIllegalXmlChars_XML_1_0 = @"[^\x09\x0A\x0D\x20-\uD7FF\uE000-\uFFFD\u10000-u10FFFF]";
                cleanString = Regex.Replace(text, regexIllegalXmlChars_XML_1_0, "");

                // The input is already ASCII, so only control characters other than tab, line feed
                // and carriage return can be stripped, and any such removal makes the strings
                // differ.
                retVal = (0 == String.Compare(cleanString, text, false));
            }

            return retVal;
        }

        public static bool ByteArraysAreEqual(byte[] array1, byte[] array2)
        {
            bool retVal = false;

            // Two null arrays compare as unequal, while two empty arrays compare as equal.
            if ((null != array1) && (null != array2))
            {
                retVal = (array1.Length == array2.Length);

                var i = 0;

                while ((true == retVal) && (i < array1.Length))
                {
                    retVal = (array1[i] == array2[i]);
                    i++;
                }
            }

            return retVal;
        }
    }
}
