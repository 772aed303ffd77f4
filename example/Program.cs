/*
 * Prints the standard and compact PDF417 encodings of the first command-line argument, one after
 * the other.
 */
using System;
using Morovia.ReportService;

namespace Example
{
    public class Program
    {
        public static void Main(string[] args)
        {
            Console.WriteLine(PDF417V5.PDF417Encode(args[0], 0, 0, 2, 0.5, 3));
            Console.WriteLine(PDF417V5.PDF417CompactEncode(args[0], 0, 0, 2, 0.5, 3));
        }
    }
}
