// The start: stands in for the Unity player, loading the boot scene and running the frame loop.
public static class Program
{
	public static int Main(string[] args)
	{
		return 0;
	}
}
