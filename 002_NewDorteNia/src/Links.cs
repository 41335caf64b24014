// Streams, serial ports, sockets, scoreboards and the XML reader.
internal unsafe partial class Module1 {
	internal static int agg, agt;
	internal static bool ags;
	internal static CScoreboards* gScoreboards;
	internal static KRBool* izk;
	internal static int iyf, izp;
	internal static int kbz(int index) => throw new System.NotImplementedException();
	internal static int kca(int value) => throw new System.NotImplementedException();
	internal static bool kcf(CStringEx* text, int value) => throw new System.NotImplementedException();
	internal static bool kcl(CStringEx* text, int stopBits) => throw new System.NotImplementedException();
	internal static bool kgq(CStringEx* text, int* values, int field) => throw new System.NotImplementedException();
	internal static bool kgr(CStringEx* text, int value) => throw new System.NotImplementedException();
	internal static bool kdw(CStringEx* text, uint address) => throw new System.NotImplementedException();
	internal static bool kea(CStringEx* text, ushort port) => throw new System.NotImplementedException();
	internal static KSerialPort* kco(KSerialPort* self, int port, int baud, int settings) => throw new System.NotImplementedException();
	internal static void kdd(KSerialPort* self) => throw new System.NotImplementedException();
	internal static void kdh(KSerialPort* self) => throw new System.NotImplementedException();
	internal static KUDPSocket* kei(KUDPSocket* self, int a, int b) => throw new System.NotImplementedException();
	internal static KTCPSocket* kex(KTCPSocket* self, int a) => throw new System.NotImplementedException();
	internal static void kfj(KTCPSocket* self) => throw new System.NotImplementedException();
	internal static bool kfl(KTCPSocket* self) => throw new System.NotImplementedException();
	internal static KStreamMenu.Stream* kgj(KStreamMenu.Stream* self) => throw new System.NotImplementedException();
	internal static KStream* kgs(KStream* self) => throw new System.NotImplementedException();
	internal static int khw(KStream* stream, char c) => throw new System.NotImplementedException();
	internal static bool kjg(CMarkup* markup, char* name, char* data, bool a, bool child) => throw new System.NotImplementedException();
	internal static KRGroup* nuo(KRGroup* group) => throw new System.NotImplementedException();
	internal static KRString* nuq(KRString* str) => throw new System.NotImplementedException();
	internal static void nvs(CScoreboard* board) => throw new System.NotImplementedException();
	internal static void nvv(CScoreboard* board) => throw new System.NotImplementedException();
	internal static void nwk(CScoreboard.SSI* item) => throw new System.NotImplementedException();
	internal static void nwv(CScoreboard* board, int attr) => throw new System.NotImplementedException();
	internal static void nww(CScoreboard* board, int offset, int num, int attr) => throw new System.NotImplementedException();
}
