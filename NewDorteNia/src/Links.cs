// Streams, serial ports, sockets, scoreboards and the XML reader.
using ATL;

internal unsafe partial class Module1 {
	internal static int agg, agt;
	internal static bool gWinsockStarted;
	internal static CScoreboards* gScoreboards;
	internal static KRBool* gBufferScoreboardOutput;
	// The first scoreboard settings group and string; each links to the next at +8 (KListItem).
	internal static int gFirstScoreboardGroup, gFirstScoreboardString;

	/// <summary>
	/// The scoreboard page's port list: entry 0 is port 1, so selection 0 (before the list) is
	/// port 0, no port.
	/// </summary>
	internal static int SerialPortIndexToNumber(int index) => index + 1;

	internal static int SerialPortNumberToIndex(int value) => value - 1;

	internal static bool SerialPortAppendBaud(CStringEx* text, int value) => AppendNumber(text, value);

	/// <summary>
	/// Codes 0 to 2 give "1", "1.5" and "2" stop bits. Other codes append nothing.
	/// </summary>
	internal static bool SerialPortAppendStopBits(CStringEx* text, int stopBits) {
		if (stopBits >= 0 && stopBits <= 2) {
			SetStr(text, Str(text) + (stopBits == 0 ? "1" : stopBits == 1 ? "1.5" : "2"));
		}
		return true;
	}

	/// <summary>
	/// Reads field number field (0 first) of a comma-separated text as a number. A missing or
	/// non-numeric field returns false and leaves the value as it was.
	/// </summary>
	internal static bool ParseNumberField(CStringEx* text, int* value, int field) {
		string[] fields = Str(text).Split(',');
		if (field < 0 || field >= fields.Length || !int.TryParse(fields[field], out int number)) {
			return false;
		}
		*value = number;
		return true;
	}

	internal static bool AppendNumber(CStringEx* text, int value) {
		SetStr(text, Str(text) + value);
		return true;
	}

	/// <summary>
	/// The address is in host order: 0x7F000001 gives "127.0.0.1".
	/// </summary>
	internal static bool SocketAppendDottedAddress(CStringEx* text, uint address) {
		SetStr(text, Str(text) + (address >> 24) + "." + (address >> 16 & 255) + "." + (address >> 8 & 255) + "." + (address & 255));
		return true;
	}

	internal static bool SocketAppendPort(CStringEx* text, ushort port) => AppendNumber(text, port);

	/// <summary>
	/// The port handle at +56 starts as -1 (none); the three values go to +76, +84 and +128,
	/// where the clone reads them.
	/// </summary>
	internal static KSerialPort* SerialPortInit(KSerialPort* self, int port, int baud, int settings) {
		StreamInit((KStream*)self);
		*(int*)((byte*)self + 56) = -1;
		*(int*)((byte*)self + 76) = port;
		*(int*)((byte*)self + 84) = baud;
		*(int*)((byte*)self + 128) = settings;
		return self;
	}

	// Close: an open handle is closed and the field set back to -1.
	internal static void SerialPortCloseHandle(KSerialPort* self) {
		uint handle = (uint)*(int*)((byte*)self + 56);
		if (handle != uint.MaxValue) {
			CloseHandle(handle);
		}
		*(int*)((byte*)self + 56) = -1;
	}

	// Reset: the port is closed and the stream's status cleared.
	internal static void SerialPortCloseAndReset(KSerialPort* self) {
		SerialPortCloseHandle(self);
		StreamReset((KStream*)self);
	}

	/// <summary>
	/// The socket part at +52 (SocketReset): handle +56 is -1 and the closed flag +60 set. The two
	/// values go to +76 and +84, where the clone reads them; address +64 and port +68 start at 0.
	/// </summary>
	internal static KUDPSocket* UdpSocketInit(KUDPSocket* self, int a, int b) {
		StreamInit((KStream*)self);
		*(int*)((byte*)self + 56) = -1;
		*((byte*)self + 60) = 1;
		*(int*)((byte*)self + 76) = a;
		*(int*)((byte*)self + 84) = b;
		return self;
	}

	/// <summary>
	/// As the UDP socket, with the value at +68 and a second handle at +88 that starts as -1.
	/// </summary>
	internal static KTCPSocket* TcpSocketInit(KTCPSocket* self, int a) {
		StreamInit((KStream*)self);
		*(int*)((byte*)self + 56) = -1;
		*((byte*)self + 60) = 1;
		*(int*)((byte*)self + 68) = a;
		*(int*)((byte*)self + 88) = -1;
		return self;
	}

	/// <summary>
	/// The no-delay option at +72 is applied to the socket when one is open.
	/// </summary>
	internal static void TcpSocketApplyNoDelay(KTCPSocket* self) {
		uint handle = (uint)*(int*)((byte*)self + 56);
		if (handle != uint.MaxValue) {
			setsockopt(handle, 6, 1, (sbyte*)self + 72, 1);
		}
	}

	/// <summary>
	/// As the UDP socket's ready check: a positive value at +68, an open handle, a nonzero address
	/// (+64) and port (+80).
	/// </summary>
	internal static bool TcpSocketIsReady(KTCPSocket* self) {
		return *(int*)((byte*)self + 68) > 0 && *(int*)((byte*)self + 56) != -1 && *(int*)((byte*)self + 64) != 0 && *(ushort*)((byte*)self + 80) != 0;
	}

	internal static KStreamMenu.Stream* StreamMenuStreamInit(KStreamMenu.Stream* self) {
		*(int*)((byte*)self + 4) = 0;
		*(int*)((byte*)self + 8) = 0;
		*(int*)((byte*)self + 12) = 0;
		*(int*)((byte*)self + 16) = 0;
		return self;
	}

	/// <summary>
	/// A new stream reads and writes in mode and format 0 (no line end), has status 0 and waits
	/// forever (-1) on reads and writes.
	/// </summary>
	internal static KStream* StreamInit(KStream* self) {
		*(int*)((byte*)self + 12) = 0;
		*(int*)((byte*)self + 16) = 0;
		StreamSetReadMode(self, 0);
		StreamReset(self);
		StreamSetReadTimeout(self, -1);
		StreamSetWriteTimeout(self, -1);
		return self;
	}

	/// <summary>
	/// Bytes written for one character: two in the Unicode write format (1), else one. The base
	/// stream has no device and is never open, so it writes nothing.
	/// </summary>
	internal static int StreamWriteChar(KStream* stream, char c) => StreamIsOpen(stream) ? (StreamGetWriteFormat(stream) == 1 ? 2 : 1) : 0;

	/// <summary>
	/// Adds "&lt;name&gt;data&lt;/name&gt;" to the document at +4: after the current element (+36)
	/// under the parent (+32), or with child set after the current child (+40) of the current
	/// element; insert puts it before instead. ElemPos: +0 start tag, +4 its end, +8 end tag, +12
	/// its end; index 0 is no element. The data's &amp;, &lt; and &gt; are written as entities.
	/// Positions at or after the new text move by its length.
	/// </summary>
	internal static bool MarkupAddOrInsertElement(CMarkup* markup, char* name, char* data, bool insert, bool child) {
		byte* m = (byte*)markup;
		int parent = *(int*)(m + (child ? 36 : 32));
		int current = *(int*)(m + (child ? 40 : 36));
		if (child && parent == 0) {
			return false;
		}
		int index = MarkupAllocateElement(markup);
		ElemPosArray* elements = (ElemPosArray*)(m + 12);
		int at;
		if (current != 0) {
			at = ((int*)ElemPosArrayGetAt(elements, current))[insert ? 0 : 3];
		} else if (parent != 0) {
			at = ((int*)ElemPosArrayGetAt(elements, parent))[insert ? 1 : 2];
		} else {
			at = insert ? 0 : CStringGetLength((CSimpleStringT*)(m + 4));
		}
		string tag = new string(name), open = "<" + tag + ">";
		string text = open + new string(data).Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;") + "</" + tag + ">";
		for (int i = 1; i < index; i++) {
			int* pos = (int*)ElemPosArrayGetAt(elements, i);
			for (int f = 0; f < 4; f++) {
				// Starts (+0, +8) at the insertion point move; ends (+4, +12) there stay.
				if (pos[f] > at || pos[f] == at && f % 2 == 0) {
					pos[f] += text.Length;
				}
			}
		}
		SetStr(m + 4, Str(m + 4).Insert(at, text));
		int* e = (int*)ElemPosArrayGetAt(elements, index);
		e[0] = at;
		e[1] = at + open.Length;
		e[3] = at + text.Length;
		e[2] = e[3] - tag.Length - 3;
		if (child) {
			*(int*)(m + 40) = index;
		} else {
			*(int*)(m + 36) = index;
			*(int*)(m + 40) = 0;
			*(int*)(m + 48) = 1;
		}
		return true;
	}

	internal static KRGroup* GetNextScoreboardSettingsGroup(KRGroup* group) => (KRGroup*)(group == null ? gFirstScoreboardGroup : *(int*)((byte*)group + 8));

	internal static KRString* GetNextScoreboardSettingsString(KRString* str) => (KRString*)(str == null ? gFirstScoreboardString : *(int*)((byte*)str + 8));

	/// <summary>
	/// The connection setting changed: the board's stream (+124) is closed and freed, so nothing
	/// goes out through a stream until a new one is set.
	/// </summary>
	internal static void ScoreboardCloseConnection(CScoreboard* board) {
		KStream* stream = (KStream*)*(int*)((byte*)board + 124);
		if (stream != null) {
			StreamClose(stream);
			delete(stream);
			*(int*)((byte*)board + 124) = 0;
		}
	}

	/// <summary>
	/// The layout setting changed: the sections are freed so that the layout is read again.
	/// </summary>
	internal static void ScoreboardResetLayout(CScoreboard* board) {
		ScoreboardFreeSections(board);
	}

	// The int48 at +12 is constructed by the caller; the other fields are cleared.
	internal static void ScoreboardSsiClear(CScoreboard.SSI* item) {
		for (int i = 0; i < 40; i += 4) {
			if (i < 12 || i >= 20) {
				*(int*)((byte*)item + i) = 0;
			}
		}
	}

	/// <summary>
	/// An attribute goes out as one character; 0 is no attribute.
	/// </summary>
	internal static void ScoreboardWriteAttribute(CScoreboard* board, int attr) {
		if (attr != 0) {
			CStringEx* text = (CStringEx*)@new(4);
			CStringAppend((CStringT*)text, (char)attr);
			ScoreboardWriteText(board, text);
			CStringDestroy((CStringT*)text);
			delete(text);
		}
	}

	/// <summary>
	/// A block's offset and length go out as numbers with the attribute between them.
	/// </summary>
	internal static void ScoreboardWriteOffsetAndCount(CScoreboard* board, int offset, int count, int attr) {
		CStringEx* text = (CStringEx*)@new(4);
		AppendNumber(text, offset);
		ScoreboardWriteText(board, text);
		ScoreboardWriteAttribute(board, attr);
		CStringEmpty((CSimpleStringT*)text);
		AppendNumber(text, count);
		ScoreboardWriteText(board, text);
		CStringDestroy((CStringT*)text);
		delete(text);
	}
}
