/// <summary>
/// Web-service reply callback: a success flag, the server's message, and data such as a security
/// code, profile XML or an error key.
/// </summary>
public delegate void WSCHandler(bool result, string message, string data);
