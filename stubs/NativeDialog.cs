// Stand-in for the native dialog plugin's DialogManager: there is no device dialog; a yes/no dialog is
// answered "no" at once.
using System;

public class DialogManager
{
	static readonly DialogManager instance = new DialogManager();

	public static DialogManager Instance { get { return instance; } }

	public void SetLabel(string decide, string cancel, string close) { }

	public int ShowSelectDialog(string message, Action<bool> del)
	{
		del(false);
		return 0;
	}
}
