using System;

public static class Program
{
    public static int Main(string[] args)
    {
        Console.WriteLine("The engine stand-in is not written yet: nothing to start.");
        return 0;
    }
}
