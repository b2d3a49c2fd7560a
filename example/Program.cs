// The start: loads the scene with the PlayerPrefs file named by PLAYERPREFS (else playerprefs.json)
// and the time server named by NTP_SERVER (host:port), then runs one command a line from standard input.
Scene.Start(System.Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "playerprefs.json");
for (string line; (line = System.Console.ReadLine()) != null;) {
    Scene.Run(line);
}
