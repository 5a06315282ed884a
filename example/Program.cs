System.Console.WriteLine("not started yet");
