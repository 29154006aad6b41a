using System;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        while (Console.ReadLine() != null) Engine.Step();
    }
}
