/*
 * Prints one sample result each from MyDLL's area lookup, IP-to-number, MD5, DES, UBB decoding and
 * config helpers.
 */
using System;
using MyDLL;

// A short tour of MyDLL: run with `mono examples/bin/Debug/net48/Example.exe`.
class Program
{
    static void Main()
    {
        Console.WriteLine("0571 -> " + Mobile.GetArea("0571"));
        Console.WriteLine("iplong(192.168.1.1) -> " + IP.iplong("192.168.1.1"));
        Console.WriteLine("MD5(abc) -> " + Encrypt.MD5("abc"));
        string secret = Encrypt.DesEncrypt("hello", "abcdefgh");
        // Decrypting with the same key prints the original text next to the cipher text.
        Console.WriteLine("DES(hello) -> " + secret + " -> " + Encrypt.DesDecrypt(secret, "abcdefgh"));
        Console.WriteLine("UBB -> " + Encrypt.UbbDecode("[b]hi[/b] [email]me@example.com[/email]"));
        Config.Set("ver", "1.0");
        Console.WriteLine("my.config ver -> " + Config.Get("ver"));
    }
}
