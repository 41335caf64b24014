// The program's start.
internal unsafe partial class Module1 {
	static int Main() => throw new System.NotImplementedException();
}
