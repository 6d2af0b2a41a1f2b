// The console host's entry point: reads the options, starts the game and plays the commands of
// standard input, one a line, until the input ends or the game quits.
using System;
using UnityEngine;

namespace Example
{
    public static class Program
    {
        public static int Main(string[] i_Args)
        {
            string l_SaveFolder = "save";
            string l_RemoteConfig = null;
            for (int i = 0; i < i_Args.Length; i++)
            {
                switch (i_Args[i])
                {
                    // The guard needs a value after the option; when "--save" is the last argument
                    // it falls to default and exits with 2. ++i consumes the value so the loop
                    // skips it.
                    case "--save" when i + 1 < i_Args.Length:
                        l_SaveFolder = i_Args[++i];
                        break;
                    case "--remote-config" when i + 1 < i_Args.Length:
                        l_RemoteConfig = i_Args[++i];
                        break;
                    case "-h":
                    case "--help":
                        Console.WriteLine(GameHost.Usage);
                        // Help returns before the game starts.
                        return 0;
                    default:
                        Console.Error.WriteLine("unknown option " + i_Args[i]);
                        Console.Error.WriteLine(GameHost.Usage);
                        return 2;
                }
            }

            Console.WriteLine(GameHost.Usage);
            GameHost.Start(l_SaveFolder, l_RemoteConfig);

            string l_Line;
            // HasQuit is checked before reading, so a command that quits the game ends the loop
            // without waiting for another line; ReadLine gives null when input ends.
            while (!EngineHost.HasQuit && (l_Line = Console.ReadLine()) != null)
            {
                string l_Output = GameHost.RunCommand(l_Line);
                // Commands with empty output print nothing, not a blank line.
                if (l_Output.Length > 0)
                    Console.WriteLine(l_Output);
            }
            return 0;
        }
    }
}
