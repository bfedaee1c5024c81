// The start: plays the engine's host part, with host commands on standard input, one a line.
Game.start ();
for (string line; (line = System.Console.ReadLine ()) != null;)
	Game.command (line);
