/*
 * Drives the link and scoreboard functions on records allocated with @new, reading results back at
 * byte offsets through IntAt and ShortAt. NewText allocates a 4-byte string record and sets its
 * text, and Chars hands over that string's character pointer for the calls that take raw
 * characters. Some tests use the global scoreboard set that Start creates and reset the global
 * afterwards. A second class covers the stream menu, scoreboard state records and time padding.
 */
using Xunit;

// Streams, serial port settings, sockets, scoreboards and the XML markup, on records in the arena.
public unsafe class LinksTests {
	static byte* New(uint size) => (byte*)Module1.@new(size);
	static CStringEx* NewText(string v = "") { var s = (CStringEx*)New(4); Module1.SetStr(s, v); return s; }
	static char* Chars(string v) => Module1.CStringGetString(NewText(v));
	static int IntAt(void* p, int offset) => *(int*)((byte*)p + offset);
	static short ShortAt(void* p, int offset) => *(short*)((byte*)p + offset);

	[Fact]
	public void StreamModesFormatsTimeoutsAndCopy() {
		// With read format 1, read mode 2 sets the short at 4 to 13 and mode 3 sets it to 10; the
		// unknown mode 7 gives 0.
		var s = Module1.StreamInit((KStream*)New(52));
		Module1.StreamSetReadFormat(s, 1);
		Module1.StreamSetReadMode(s, 2);
		Assert.Equal(13, ShortAt(s, 4));
		Module1.StreamSetReadMode(s, 3);
		Assert.Equal(10, ShortAt(s, 4));
		// Format 1 adds 0x10 to the mode: read mode 3 shows as 0x13 at 12 and write mode 4 as 0x14
		// at 16.
		Module1.StreamSetWriteMode(s, 4);
		Module1.StreamSetWriteFormat(s, 1);
		Module1.StreamSetStatus(s, -2);
		Module1.StreamSetReadTimeout(s, 100);
		Module1.StreamSetWriteTimeout(s, 200);
		// Even with null as the target, the returned copy carries the status at 24 and both
		// timeouts at 28 and 32.
		var copy = Module1.StreamCopyTo(s, null);
		Assert.Equal(new[] { 10, 0x13, 0x14, 100, 200 }, new[] { ShortAt(copy, 4), IntAt(copy, 12), IntAt(copy, 16), IntAt(copy, 28), IntAt(copy, 32) });
		Assert.Equal(-2, IntAt(copy, 24));
		Module1.StreamSetReadMode(s, 7);
		Assert.Equal(0, ShortAt(s, 4));
	}

	[Theory]
	[InlineData(2, 19200, 1, 2, 1, 500, "2,19200,7,E,1.5,500")]
	[InlineData(4, 110, 9, 9, 9, 0, "4,110,,,")]
	public void SerialSettingsText(int port, int baud, int dataBits, int parity, int stopBits, int repeat, string expected) {
		// Parity 2 prints E, stop bits 1 prints 1.5, and 500 is appended. The codes 9 leave the
		// data bits, parity and stop fields empty, and a repeat of 0 adds nothing.
		var text = NewText();
		Module1.SerialPortFormatSettings(text, port, baud, dataBits, parity, stopBits, repeat);
		Assert.Equal(expected, Module1.Str(text));
	}

	[Fact]
	public void SerialSettingsParseBackAndClone() {
		var text = NewText("1,9600,8,N,1");
		// Fields count from 0, so field 1 is 9600. Field 3 is the letter N and field 5 does not
		// exist; both return false and leave value at -5.
		int value = -5;
		Assert.True(Module1.SerialPortParseField(text, &value, 1));
		Assert.Equal(9600, value);
		value = -5;
		Assert.False(Module1.SerialPortParseField(text, &value, 3));
		Assert.False(Module1.SerialPortParseField(text, &value, 5));
		Assert.Equal(-5, value);

		var port = (KSerialPort*)New(152);
		// The clone keeps 4, 9600 and 7 at 76, 84 and 128, along with the read mode's short 13.
		Module1.SerialPortInit(port, 4, 9600, 7);
		Module1.StreamSetReadMode((KStream*)port, 2);
		var clone = Module1.SerialPortClone(port, null);
		Assert.Equal(new[] { 4, 9600, 7, 13 }, new[] { IntAt(clone, 76), IntAt(clone, 84), IntAt(clone, 128), ShortAt(clone, 4) });
		*(int*)((byte*)port + 56) = 1 << 30; // a handle that no one holds
		// Close resets the handle at 56 to -1 even though that handle was never opened.
		Module1.SerialPortClose(port);
		Assert.Equal(-1, IntAt(port, 56));
	}

	/// <summary>
	/// Builds a UDP record with 3 and 9 from init, handle 5 at 56, the address word at 64 and port
	/// 4000 at 68, read mode 2 and a timeout of 50, so IsReady holds.
	/// </summary>
	static KUDPSocket* OpenUdp() {
		var u = (KUDPSocket*)New(88);
		Module1.UdpSocketInit(u, 3, 9);
		*(int*)((byte*)u + 56) = 5;
		*(uint*)((byte*)u + 64) = 0x7F000001;
		*(ushort*)((byte*)u + 68) = 4000;
		Module1.StreamSetReadMode((KStream*)u, 2);
		Module1.StreamSetReadTimeout((KStream*)u, 50);
		return u;
	}

	[Fact]
	public void UdpCloneReadyAndReset() {
		var u = OpenUdp();
		Assert.True(Module1.UdpSocketIsReady(u));
		Assert.True(Module1.kel(u, -3));
		Assert.False(Module1.kel(u, -1));
		// The clone copies the settings but not the handle and address, so it is not ready.
		var clone = (KUDPSocket*)Module1.UdpSocketClone(u, null);
		Assert.Equal(new[] { 3, 9, 13, 50 }, new[] { IntAt(clone, 76), IntAt(clone, 84), ShortAt(clone, 4), IntAt(clone, 28) });
		Assert.False(Module1.UdpSocketIsReady(clone)); // a clone is not connected
		*(int*)((byte*)u + 80) = 1;
		// Reset puts the handle back to -1 and zeroes the address, the port and the word at 80.
		Module1.UdpSocketReset(u);
		Assert.False(Module1.UdpSocketIsReady(u));
		Assert.Equal(new[] { -1, 0, 0, 0 }, new[] { IntAt(u, 56), IntAt(u, 64), (int)ShortAt(u, 68), IntAt(u, 80) });
		// The stream's own settings survive the reset.
		Assert.Equal(new[] { 13, 2, 50 }, new[] { ShortAt(u, 4), IntAt(u, 12), IntAt(u, 28) });
	}

	[Fact]
	public void TcpCloneValidateResetCloseAndOption() {
		var t = (KTCPSocket*)New(96);
		Module1.TcpSocketInit(t, 2);
		// Setting no-delay twice leaves the byte at 72 at 1.
		Module1.TcpSocketSetNoDelay(t, true);
		Module1.TcpSocketSetNoDelay(t, true);
		Assert.Equal(1, *((byte*)t + 72));
		*((byte*)t + 82) = 1;
		*(int*)((byte*)t + 84) = 77;
		var clone = Module1.TcpSocketClone(t, null);
		// The clone carries the init value 2 at 68, the bytes at 72 and 82, and 77 at 84.
		Assert.Equal(new[] { 2, 1, 1, 77 }, new[] { IntAt(clone, 68), *((byte*)clone + 72), *((byte*)clone + 82), IntAt(clone, 84) });
		*(int*)((byte*)t + 56) = 6;
		*(uint*)((byte*)t + 64) = 0x0A000001;
		*(ushort*)((byte*)t + 80) = 80;
		Module1.StreamSetReadMode((KStream*)t, 3);
		// With a handle, an address and port 80 in place, Validate succeeds. After Reset the
		// handle is -1 and it fails, but read mode 3 and its short 10 remain.
		Assert.True(Module1.TcpSocketValidate(t));
		Module1.TcpSocketReset(t);
		Assert.False(Module1.TcpSocketValidate(t));
		Assert.Equal(new[] { -1, 10, 3 }, new[] { IntAt(t, 56), ShortAt(t, 4), IntAt(t, 12) });
		*(int*)((byte*)t + 88) = 9;
		Module1.TcpSocketCloseHandle(t);
		Module1.TcpSocketCloseHandle(t);
		// Calling close twice ends with the handle at 88 at -1, the same as a single call.
		Assert.Equal(-1, IntAt(t, 88));
		// IsError holds for -1 and -2, but not for -3 or 0.
		Assert.Equal(new[] { true, true, false, false }, new[] { Module1.TcpSocketIsError(t, -1), Module1.TcpSocketIsError(t, -2), Module1.TcpSocketIsError(t, -3), Module1.TcpSocketIsError(t, 0) });
	}

	[Fact]
	public void SocketAddressText() {
		var text = NewText();
		Module1.FormatSocketAddress(text, 2, 0xC0A80105, 8080);
		// The address is printed most significant byte first: 0xC0 0xA8 0x01 0x05 gives
		// 192.168.1.5.
		Assert.Equal("2,192.168.1.5,8080", Module1.Str(text));
	}

	[Fact]
	public void ScoreboardTogglesClearAndRefreshFromTheCommands() {
		Module1.Start();
		var b = Module1.gScoreboards;
		// Nine ints from 152 to 184 are set to 9 so the clear command's effect shows; eight of
		// them are checked.
		for (int i = 152; i <= 184; i += 4) *(int*)((byte*)b + i) = 9;
		try {
			Module1.MainFrameToggleOvertimes(null);
			Module1.AthleteViewToggleNextEvent(null);
			// Both toggles turn their flags on. Toggling overtimes from the event view then turns
			// GoSoonShown off, so the two overtime commands share that flag.
			Assert.Equal(new byte[] { 1, 1 }, new[] { b->GoSoonShown, b->StandardShown });
			Module1.EventViewToggleOvertimes(null);
			Assert.Equal(0, b->GoSoonShown);
			Module1.MainFrameScoreboardRefresh(null);
			// Refresh sets the byte at 216.
			Assert.Equal(1, *((byte*)b + 216));
			Module1.MainFrameScoreboardClear(null);
			Assert.Equal(new[] { 0, 0, 0, 0, 0, 0, 0, 0 }, new[] { IntAt(b, 152), IntAt(b, 160), IntAt(b, 164), IntAt(b, 168), IntAt(b, 172), IntAt(b, 176), IntAt(b, 180), IntAt(b, 184) });
			// The mutex was released each time: another thread can take it.
			var mutex = (System.IntPtr)((byte*)b + 188);
			Assert.True(System.Threading.Tasks.Task.Run(() => Module1.MutexLock((KMutex*)mutex, 0, 0)).Result);
		} finally {
			// The global is reset in finally, so later tests see no scoreboards even when an
			// assertion fails.
			Module1.gScoreboards = null;
		}
		Module1.MainFrameToggleOvertimes(null); // no scoreboards: nothing happens
	}

	[Fact]
	public void ScoreboardMessagesAndSettingsLists() {
		var b = (CScoreboards*)New(220);
		byte* m1 = New(12), m2 = New(12);
		*(int*)((byte*)b + 208) = (int)m1;
		*(int*)(m1 + 8) = (int)m2;
		// Messages chain from the pointer at 208 through each message's offset 8. Null asks for
		// the head, and the last message yields null.
		Assert.True(Module1.ScoreboardsGetNextMessage(b, null) == m1 && Module1.ScoreboardsGetNextMessage(b, (MessageText*)m1) == m2 && Module1.ScoreboardsGetNextMessage(b, (MessageText*)m2) == null);

		byte* g1 = New(56), g2 = New(56), s1 = New(44);
		*(int*)(g1 + 8) = (int)g2;
		// Groups chain through offset 8 from gFirstScoreboardGroup, so the count is 2; index -1
		// and indexes past the end give null. Clearing empties both chains.
		Module1.gFirstScoreboardGroup = (int)g1;
		Module1.gFirstScoreboardString = (int)s1;
		Assert.Equal(2, Module1.CountScoreboardSettingsGroups());
		Assert.True(Module1.GetScoreboardSettingsGroupAt(1) == g2 && Module1.GetScoreboardSettingsGroupAt(2) == null && Module1.GetScoreboardSettingsGroupAt(-1) == null);
		Assert.True(Module1.GetScoreboardSettingsStringAt(0) == s1 && Module1.GetScoreboardSettingsStringAt(1) == null);
		Module1.ClearScoreboardSettingsLists();
		Assert.Equal(0, Module1.CountScoreboardSettingsGroups());
		Assert.True(Module1.GetScoreboardSettingsStringAt(0) == null);
	}

	[Fact]
	public void ScoreboardTextGoesToTheBufferOrTheStream() {
		Module1.Start();
		var board = (CScoreboard*)New(348);
		var setting = Module1.gBufferScoreboardOutput;
		*(int*)((byte*)setting + 32) = 1;
		*(int*)((byte*)board + 96) = '<';
		*(int*)((byte*)board + 100) = '>';
		*(int*)((byte*)board + 104) = ',';
		// With the setting's int at 32 set to 1, text goes to the board's string at 132. The
		// offset and count are wrapped in the characters stored at 96, 100 and 104, giving Hi
		// <12,5>.
		Module1.ScoreboardWriteText(board, NewText("Hi "));
		Module1.ScoreboardWriteOffsetAndCount(board, 12, 5);
		Assert.Equal("Hi <12,5>", Module1.Str((byte*)board + 132));
		*(int*)((byte*)setting + 32) = 0;
		*(int*)((byte*)board + 124) = (int)Module1.StreamInit((KStream*)New(52));
		Module1.ScoreboardWriteText(board, NewText("X"));
		// With buffering off and a stream at 124, the string keeps its 9 characters, so X went to
		// the stream instead.
		Assert.Equal(9, Module1.CStringGetLength((ATL.CSimpleStringT*)((byte*)board + 132)));
		// A new connection setting releases the board's stream.
		var port = New(44);
		// The callback copies the new settings text into the setting's string at 32, returns true,
		// and clears the board's stream pointer at 124.
		Assert.True(Module1.ScoreboardOnConnectionChange((KRString*)port, NewText("1,9600,8,N,1"), board));
		Assert.Equal("1,9600,8,N,1", Module1.Str(port + 32));
		Assert.Equal(0, IntAt(board, 124));
		*(int*)((byte*)board + 144) = 1234;
		var item = (CScoreboard.SSI*)New(40);
		// The board's int at 144 is copied to offset 20 of the item.
		Module1.ScoreboardSetItemEvent(board, item);
		Assert.Equal(1234, IntAt(item, 20));
	}

	[Theory]
	[InlineData(0, 9, 0, 0, 0x31C3)]
	[InlineData(1, 9, 0, 0, 0x31)]
	[InlineData(2, 9, 0, 0, 477)]
	[InlineData(3, 9, 0, 0xA001, 0xBB3D)]
	[InlineData(3, 0, 0x12345, 1, 0x2345)]
	[InlineData(4, 9, -1, unchecked((int)0xEDB88320), 0x340BC6D9)]
	public void ScoreboardChecksums(int kind, int n, int seed, int poly, int expected) {
		// Each kind runs over the first n characters. The XOR of 1 to 9 is 0x31 and their sum is
		// 477. With n 0, the reflected CRC16 returns only the seed's low 16 bits: 0x12345 gives
		// 0x2345.
		var text = NewText("123456789");
		int result = kind == 0 ? Module1.ScoreboardCrc16(null, text, n) : kind == 1 ? Module1.ScoreboardXorChecksum(null, text, n, seed)
			: kind == 2 ? Module1.ScoreboardSumChecksum(null, text, n, seed) : kind == 3 ? Module1.ScoreboardReflectedCrc16(null, text, n, seed, poly) : Module1.ScoreboardReflectedCrc32(null, text, n, seed, poly);
		Assert.Equal(expected, result);
	}

	static CMarkup* NewMarkup() {
		// Two element slots are reserved in the position array at 12, and the next index at 44
		// starts at 1.
		byte* m = New(52);
		Module1.ElemPosArraySetSize((ElemPosArray*)(m + 12), 2, -1);
		*(int*)(m + 44) = 1; // index 0 is no element
		return (CMarkup*)m;
	}

	static string Element(CMarkup* m, int index) {
		string doc = Module1.Str((byte*)m + 4);
		int* p = (int*)Module1.ElemPosArrayGetAt((ElemPosArray*)((byte*)m + 12), index);
		// The first four ints of a position record are offsets into the document string at 4: p[0]
		// to p[3] span the whole element, and p[1] to p[2] its content.
		return doc.Substring(p[0], p[3] - p[0]) + "|" + doc.Substring(p[1], p[2] - p[1]);
	}

	[Fact]
	public void MarkupAddElementsAndChildren() {
		var m = NewMarkup();
		Assert.False(Module1.MarkupAddChildElement(m, Chars("Event"), Chars(""))); // no current element to hold a child
		Assert.True(Module1.MarkupAddElement(m, Chars("Meet"), Chars("")));
		Assert.True(Module1.MarkupAddChildElement(m, Chars("Event"), Chars("100m")));
		Assert.True(Module1.MarkupAddChildElement(m, Chars("Event"), Chars("200m")));
		Assert.True(Module1.MarkupAddElement(m, Chars("Club"), Chars("Track & Field <Oslo>")));
		Assert.StartsWith("<Meet><Event>100m</Event><Event>200m</Event></Meet><Club>", Module1.Str((byte*)m + 4));
		Assert.Equal("<Meet><Event>100m</Event><Event>200m</Event></Meet>|<Event>100m</Event><Event>200m</Event>", Element(m, 1));
		Assert.Equal("<Event>200m</Event>|200m", Element(m, 3));
		var club = new System.Xml.XmlDocument();
		club.LoadXml(Element(m, 4).Split('|')[0]);
		// XmlDocument recovers the original text, so the ampersand and angle brackets in the value
		// were written escaped.
		Assert.Equal("Track & Field <Oslo>", club.DocumentElement.InnerText);
		Assert.Equal(new[] { 4, 5, 6 }, new[] { IntAt(m, 36), IntAt(m, 44), IntAt(m, 20) }); // 2 slots grew to 3, 4, then 6
	}

	[Fact]
	public void MarkupPositionErrorAndFindChar() {
		var m = NewMarkup();
		// Entering fails with no current element. With 1 at 36 and 3 at 40 it succeeds: 32 takes
		// the old 36, 36 takes the old 40, 40 becomes 0, and 48 stays 1.
		Assert.False(Module1.MarkupIntoElement(m));
		*(int*)((byte*)m + 36) = 1;
		*(int*)((byte*)m + 40) = 3;
		*(int*)((byte*)m + 48) = 1;
		Assert.True(Module1.MarkupIntoElement(m));
		Assert.Equal(new[] { 1, 3, 0, 1 }, new[] { IntAt(m, 32), IntAt(m, 36), IntAt(m, 40), IntAt(m, 48) });

		Module1.MarkupAllocateElement(m);
		// The error text is formatted with the name into the string at 8 and -1 is returned; with
		// a null name the format text is stored as is.
		Assert.Equal(-1, Module1.MarkupParseError(m, Chars("Missing end tag for %s"), Chars("Meet")));
		Assert.Equal("Missing end tag for Meet", Module1.Str((byte*)m + 8));
		Assert.Equal(1, IntAt(m, 44));
		Module1.MarkupParseError(m, Chars("Bad"), null);
		Assert.Equal("Bad", Module1.Str((byte*)m + 8));

		int at = 0;
		char* doc = Chars("a<b>c");
		// The index moves to the match, 3 for '>' in a<b>c. A missing '#' returns false and leaves
		// the index at the end, 5.
		Assert.True(Module1.MarkupFindChar(doc, &at, '>'));
		Assert.Equal(3, at);
		Assert.False(Module1.MarkupFindChar(doc, &at, '#'));
		Assert.Equal(5, at);
	}
}

public unsafe class LinksMenuAndScoreboardTests {
	static byte* New(uint size) => (byte*)Module1.@new(size);
	static int IntAt(void* p, int offset) => *(int*)((byte*)p + offset);

	[Xunit.Fact]
	public void StreamMenuAddsEachStreamFirstAndDestroys() {
		var menu = (KStreamMenu*)New(16);
		Module1.StreamMenuInit(menu);
		var s1 = (KStream*)New(52);
		var s2 = (KStream*)New(52);
		Module1.StreamMenuAdd(menu, s1);
		Module1.StreamMenuAdd(menu, s2);
		// Each stream is added at the front: the count at 4 is 2, the head item at 8 holds s2 at
		// 16, and item 1 holds s1.
		Xunit.Assert.Equal(new[] { 2, (int)s2, (int)s1 }, new[] { IntAt(menu, 4), IntAt((void*)IntAt(menu, 8), 16), IntAt(Module1.ListGetAt((KList*)menu, 1), 16) });
		Module1.StreamMenuDestroy(menu);
		Xunit.Assert.Equal(0, IntAt(menu, 4));
	}

	[Xunit.Fact]
	public void ScoreboardStateSectionsItemsAndTimePadding() {
		byte* state = New(64);
		for (int i = 0; i < 64; i += 4) *(int*)(state + i) = -1;
		Module1.ScoreboardsStateInit((CScoreboards.State*)state);
		// Init zeroes the 64 bytes except the ints at 20, 40 and 60, which become -256.
		for (int i = 0; i < 64; i += 4) Xunit.Assert.Equal(i % 20 == 0 && i > 0 ? -256 : 0, IntAt(state, i));

		var board = (CScoreboard*)New(348);
		var section = Module1.ScoreboardLssSectionInit((CScoreboard.LSSSection*)New(20));
		*(int*)((byte*)board + 28) = *(int*)((byte*)board + 48) = (int)section;
		*(int*)((byte*)board + 116) = (int)Module1.ScoreboardLssSectionInit((CScoreboard.LSSSection*)New(20));
		*(int*)((byte*)board + 344) = 7;
		// A layout change clears every word from 28 to 116, both section pointers among them, as
		// well as the int at 344.
		Module1.ScoreboardOnLayoutChange((KRString*)New(44), (CStringEx*)New(4), board);
		for (int i = 28; i <= 116; i += 4) Xunit.Assert.Equal(0, IntAt(board, i));
		Xunit.Assert.Equal(0, IntAt(board, 344));

		byte* item = New(40), page = New(20);
		for (int i = 0; i < 40; i += 4) *(int*)(item + i) = -1;
		*(int*)(page + 8) = 0x1234;
		// The item takes the page's int at 8, the index 5 and the message pointer at 36; all other
		// checked words become 0.
		Module1.ScoreboardSsiInit((CScoreboard.SSI*)item, (CScoreboard.LSSSection*)page, 5, (MessageText*)0x99);
		Xunit.Assert.Equal(new[] { 0x1234, 5, 0, 0, 0, 0, 0, 0, 0x99 }, new[] { IntAt(item, 0), IntAt(item, 4), IntAt(item, 8), IntAt(item, 12), IntAt(item, 20), IntAt(item, 24), IntAt(item, 28), IntAt(item, 32), IntAt(item, 36) });

		var time = Module1.TimeInit((LTime*)New(16));
		var precision = (int48*)New(8);
		Module1.Int48Assign((int48*)time, 62000);
		Module1.Int48Assign(precision, 1000);
		var text = (CStringEx*)New(4);
		Module1.ScoreboardFormatTime(board, text, time, precision);
		// 62000 ms at precision 1000 gives 1:02. with three spaces where the millisecond digits
		// would be.
		Xunit.Assert.Equal("1:02.   ", Module1.Str(text));
		Module1.TimeInit(time);
		Module1.SetStr(text, "keep");
		// A time cleared by TimeInit writes nothing, so the old text stays.
		Module1.ScoreboardFormatTime(board, text, time, precision);
		Xunit.Assert.Equal("keep", Module1.Str(text));
	}
}
