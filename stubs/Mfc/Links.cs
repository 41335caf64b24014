// Stand-in for the Winsock member that the socket code calls beyond those in Runtime.cs. Sockets
// are never opened here, so no handle is a socket and setting an option fails with SOCKET_ERROR.
internal unsafe partial class Module1 {
	internal static int setsockopt(uint s, int level, int name, sbyte* value, int length) => -1;
}
