// Stand-in for KalimbaPd, the plug-in that runs the Pure Data patch FartSynth.pd (the patch is not
// written). Each message to the patch is printed as one line, "pd: receiver value", which is how
// runs and tests hear the synth.
using System;
using System.Globalization;

public static class KalimbaPd
{
	public static void Init()
	{
		Console.WriteLine("pd: init");
	}

	public static void OpenFile(string baseName, string pathName)
	{
		Console.WriteLine("pd: open " + pathName + "/" + baseName);
	}

	public static void SendBangToReceiver(string receiverName)
	{
		Console.WriteLine("pd: " + receiverName + " bang");
	}

	public static void SendFloat(float val, string receiverName)
	{
		Console.WriteLine("pd: " + receiverName + " " + val.ToString(CultureInfo.InvariantCulture));
	}
}
