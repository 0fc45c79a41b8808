/// <summary>
/// Localization keys. KeyParser turns each into "Localization.&lt;name&gt;"; LocalizeWidget matches a label's
/// text, without its whitespace, to a name here.
/// </summary>
public enum Key
{
	none,
	DoNotTranslate,
	Next,
	Restart,
	Levels,
	UnlockFullGame,
	Everyplay,
	Play,
	Controls,
	Info,
	Music,
	Sound,
	Back,
	Buy,
	Restore,
	Store
}
