/// <summary>
/// Callback holder handed to web-service coroutines, Facebook flows, legacy buttons and the
/// legacy keyboard; each user sets only the handler it calls.
/// </summary>
public class Dispatcher {
	public WSCHandler wscHandler;
	public System.Action defaultHandler;
	public System.Action btnHandler;
	public System.Action<string> keyboardHandler;
}
