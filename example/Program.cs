// Starts the game on the start screen and plays the commands typed on standard input.
Host.Run(System.Console.In);
