using System.Globalization;
using ATL;

// Records, times, text files, the settings tree and lists.
internal unsafe partial class Module1 {
	/// <summary>
	/// The time separators: gDecimalSeparator is the decimal point (the scoreboard pads after it,
	/// TimeFormat writes it); gTimeSeparator the minute colon, gDecimalComma the decimal comma and
	/// gDecimalPoint the point are those IsTimeSeparator accepts.
	/// </summary>
	internal static char gDecimalSeparator = '.', gTimeSeparator = ':', gDecimalComma = ',', gDecimalPoint = '.';

	/// <summary>
	/// Better performance first. Athletes with a usable time (TimeIsValid) come first, the lower
	/// Finish time ahead; then the others by CompareHorizMarks on the preferred mark (longer first,
	/// negative special results after); so athletes with neither time nor mark come last.
	/// </summary>
	internal static int CompareAthletePerformances(CAthlete* ath1, CAthlete* ath2, int other, void* pData) {
		int timed1 = TimeIsValid(&ath1->Finish), timed2 = TimeIsValid(&ath2->Finish);
		if (timed1 != 0 && timed2 != 0) {
			return IsLess(&ath1->Finish, &ath2->Finish) != 0 ? -1 : IsGreater(&ath1->Finish, &ath2->Finish) != 0 ? 1 : 0;
		}
		if (timed1 != timed2) {
			return timed1 != 0 ? -1 : 1;
		}
		return CompareHorizMarks(&ath1->PreferredMark, &ath2->PreferredMark, other, pData);
	}

	/// <summary>
	/// A tie in performance goes to the lower HighJumpFinish place; a place of 0 or less sorts
	/// after any positive place.
	/// </summary>
	internal static int CompareAthletePerformances_BrkTiesWithHEPlace(CAthlete* ath1, CAthlete* ath2, int other, void* pData) {
		int result = CompareAthletePerformances(ath1, ath2, other, pData);
		int place1 = ath1->HighJumpFinish.Place, place2 = ath2->HighJumpFinish.Place;
		if (result == 0 && (place1 > 0 || place2 > 0)) {
			if (place1 <= 0 || place2 <= 0) {
				return place1 > 0 ? -1 : 1;
			}
			result = place1 < place2 ? -1 : place1 > place2 ? 1 : 0;
		}
		return result;
	}

	/// <summary>
	/// The exit destructor that RegisterSocketCleanup registers: the socket library's global state
	/// goes through SocketCleanup.
	/// </summary>
	internal static void CleanupSocketsAtExit() => SocketCleanup();

	/// <summary>
	/// Writes one character in the write format (FileGetWriteFormat): 1 is UTF-16, low byte first;
	/// any other format writes the low byte only, as StringToAnsi does. Returns the bytes written.
	/// </summary>
	internal static int FileWriteChar(CFileEx* self, char c) {
		int count = FileGetWriteFormat(self) == 1 ? 2 : 1;
		CFileWrite((CFile*)self, &c, (uint)count);
		return count;
	}

	internal static void FileGetPath(CFileEx* self, CStringEx* path) {
		CStringAssign((CStringT*)path, (CStringT*)((byte*)self + 24));
	}

	/// <summary>
	/// Copies the given bit into every bit above it, up to bit 47.
	/// </summary>
	internal static void Int48SignExtend(int48* self, int bit) {
		ulong value = *(ushort*)self | (ulong)*(ushort*)((byte*)self + 2) << 16 | (ulong)*(ushort*)((byte*)self + 4) << 32;
		ulong above = ~0UL << bit;
		value = (value >> bit & 1) != 0 ? value | above : value & ~above;
		*(ushort*)self = (ushort)value;
		*(ushort*)((byte*)self + 2) = (ushort)(value >> 16);
		*(ushort*)((byte*)self + 4) = (ushort)(value >> 32);
	}

	// KList: count +4, head +8, tail +12; an item: list +4, next +8, previous +12.
	internal static KList* ListInit(KList* list) {
		ListReset(list);
		return list;
	}

	internal static void ListDestroy(KList* list) => ListDeleteAll(list);

	/// <summary>
	/// Inserts the item before the one at index; -1 or an index past the end appends. Returns the
	/// item's index.
	/// </summary>
	internal static int ListInsert(KList* list, KListItem* item, int index) {
		int count = *(int*)((byte*)list + 4);
		if (index < 0 || index > count) {
			index = count;
		}
		KListItem* next = ListGetAt(list, index);
		KListItem* prev = index > 0 ? ListGetAt(list, index - 1) : null;
		*(int*)((byte*)item + 4) = (int)list;
		*(int*)((byte*)item + 8) = (int)next;
		*(int*)((byte*)item + 12) = (int)prev;
		*(int*)(prev != null ? (byte*)prev + 8 : (byte*)list + 8) = (int)item;
		*(int*)(next != null ? (byte*)next + 12 : (byte*)list + 12) = (int)item;
		*(int*)((byte*)list + 4) = count + 1;
		return index;
	}

	/// <summary>
	/// Unlinks the item and returns the one after it; an item of another list is left alone and
	/// gives null.
	/// </summary>
	internal static KListItem* ListRemove(KList* list, KListItem* item) {
		if (item == null || *(int*)((byte*)item + 4) != (int)list) {
			return null;
		}
		KListItem* next = (KListItem*)*(int*)((byte*)item + 8);
		KListItem* prev = (KListItem*)*(int*)((byte*)item + 12);
		*(int*)(prev != null ? (byte*)prev + 8 : (byte*)list + 8) = (int)next;
		*(int*)(next != null ? (byte*)next + 12 : (byte*)list + 12) = (int)prev;
		*(int*)((byte*)list + 4) = *(int*)((byte*)list + 4) - 1;
		*(int*)((byte*)item + 4) = 0;
		*(int*)((byte*)item + 8) = 0;
		*(int*)((byte*)item + 12) = 0;
		return next;
	}

	internal static void ListDeleteItem(KList* list, KListItem* item) {
		if (item != null && *(int*)((byte*)item + 4) == (int)list) {
			ListRemove(list, item);
			delete(item);
		}
	}

	// The settings tree. A node is a list item with its parent at +16, its name at +20 and flags at
	// +28; a group keeps its children in a KList at +32, a value its value at +32 (an int for KRBool
	// and KRInt, a double for KRFloat, a CString for KRString). The run-time class of the stand-in
	// vtable that each constructor sets tells the kinds apart.
	static string KRKind(void* node) => Str((void*)*(int*)*(int*)node);

	static void* KRNodeInit(void* self, string kind) {
		*(int*)self = Vtable(RuntimeClass(kind, null));
		for (int i = 4; i < 32; i += 4) {
			*(int*)((byte*)self + i) = 0;
		}
		return self;
	}

	internal static bool RegistryNodeHasName(KRNode* self, CStringEx* name) {
		return StringCompareNoCase(name, CStringGetString((CSimpleStringT*)((byte*)self + 20)), -1) == 0;
	}

	/// <summary>
	/// Loads "group\key=value" lines (RegistryGroupMatchesPrefix and RegistryValueMatchesKey match
	/// the names) into the values below the node; lines that name no value are skipped. A file that
	/// starts with the UTF-16 byte-order mark is read as UTF-16, any other as single bytes.
	/// </summary>
	internal static void RegistryNodeLoad(KRNode* self, CFileEx* file) {
		var data = new System.Collections.Generic.List<byte>();
		byte* buffer = (byte*)@new(512);
		for (uint n; (n = CFileRead((CFile*)file, buffer, 512)) != 0;) {
			for (uint i = 0; i < n; i++) {
				data.Add(buffer[i]);
			}
		}
		delete(buffer);
		bool wide = data.Count >= 2 && data[0] == 0xFF && data[1] == 0xFE;
		CStringEx* line = (CStringEx*)@new(4);
		for (int i = wide ? 2 : 0; i < data.Count; i += wide ? 2 : 1) {
			char c = (char)(wide && i + 1 < data.Count ? data[i] | data[i + 1] << 8 : data[i]);
			if (c != '\r' && c != '\n') {
				CStringAppend((CStringT*)line, c);
				continue;
			}
			KRLoadLine(self, line);
			CStringEmpty((CSimpleStringT*)line);
		}
		KRLoadLine(self, line);
		CStringDestroy((CStringT*)line);
		delete(line);
	}

	static void KRLoadLine(KRNode* group, CStringEx* line) {
		for (byte* child = (byte*)ListGetAt((KList*)((byte*)group + 32), 0); child != null; child = (byte*)*(int*)(child + 8)) {
			int length = CStringGetLength((CSimpleStringT*)(child + 20));
			if (KRKind(child) == "KRGroup") {
				if (RegistryGroupMatchesPrefix((KRGroup*)child, line)) {
					CStringDelete((CStringT*)line, 0, length + 1);
					KRLoadLine((KRNode*)child, line);
					return;
				}
			} else if (RegistryValueMatchesKey((KRValue*)child, line)) {
				if (StringGetAt(line, length) == '=') {
					CStringDelete((CStringT*)line, 0, length + 1);
					RegistryValueSetFromText((KRValue*)child, line);
				}
				return;
			}
		}
	}

	/// <summary>
	/// Saves every value below the node as a "group\key=value" line ended by CR LF, written by
	/// FileWriteString in the file's write format; the tree's root (no parent) first writes the
	/// byte-order mark that format takes (FileWriteByteOrderMark).
	/// </summary>
	internal static void RegistryNodeSave(KRNode* self, CFileEx* file) {
		if (KRKind(self) == "KRGroup") {
			if (*(int*)((byte*)self + 16) == 0) {
				FileWriteByteOrderMark(file);
			}
			for (byte* child = (byte*)ListGetAt((KList*)((byte*)self + 32), 0); child != null; child = (byte*)*(int*)(child + 8)) {
				RegistryNodeSave((KRNode*)child, file);
			}
			return;
		}
		CStringEx* line = (CStringEx*)@new(4);
		for (byte* node = (byte*)self; *(int*)(node + 16) != 0; node = (byte*)*(int*)(node + 16)) {
			if (node != self) {
				CStringInsert((CStringT*)line, 0, '\\');
			}
			StringInsert(line, (CStringEx*)(node + 20), 0);
		}
		CStringAppend((CStringT*)line, '=');
		RegistryValueAppendText((KRValue*)self, line);
		CStringAppend((CStringT*)line, '\r');
		CStringAppend((CStringT*)line, '\n');
		FileWriteString(file, line);
		CStringDestroy((CStringT*)line);
		delete(line);
	}

	internal static void RegistryValueReset(KRValue* self) {
		byte* value = (byte*)self + 32;
		switch (KRKind(self)) {
			case "KRString": CStringEmpty((CSimpleStringT*)value); break;
			case "KRFloat": *(double*)value = 0; break;
			default: *(int*)value = 0; break;
		}
	}

	/// <summary>
	/// Sets the value from its text: a whole number for KRBool (nonzero is true) and KRInt, a
	/// number with a point for KRFloat, the text itself for KRString. False when the text does not
	/// parse; the value is then kept.
	/// </summary>
	internal static bool RegistryValueSetFromText(KRValue* self, CStringEx* value) {
		string text = Str(value).Trim();
		switch (KRKind(self)) {
			case "KRString":
				return RegistryStringSetValue((KRString*)self, value, null);
			case "KRFloat":
				if (!double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out double d)) return false;
				*(double*)((byte*)self + 32) = d;
				return true;
			case "KRInt":
				return int.TryParse(text, out int n) && RegistryIntSetValue((KRInt*)self, n, null);
			default:
				if (!int.TryParse(text, out int b)) return false;
				*(int*)((byte*)self + 32) = b != 0 ? 1 : 0;
				return true;
		}
	}

	/// <summary>
	/// Appends the value's text (the form RegistryValueSetFromText reads) to value.
	/// </summary>
	internal static void RegistryValueAppendText(KRValue* self, CStringEx* value) {
		string kind = KRKind(self);
		if (kind == "KRString") {
			RegistryStringAppendValue((KRString*)self, value);
			return;
		}
		byte* v = (byte*)self + 32;
		SetStr(value, Str(value) + (kind == "KRFloat" ? (*(double*)v).ToString("R", CultureInfo.InvariantCulture) : (*(int*)v).ToString()));
	}

	internal static KRGroup* RegistryGroupInit(KRGroup* self) {
		KRNodeInit(self, "KRGroup");
		ListInit((KList*)((byte*)self + 32));
		return self;
	}

	internal static KRBool* RegistryBoolInit(KRBool* self) {
		RegistryValueReset((KRValue*)KRNodeInit(self, "KRBool"));
		return self;
	}

	internal static KRInt* RegistryIntInit(KRInt* self) {
		RegistryValueReset((KRValue*)KRNodeInit(self, "KRInt"));
		return self;
	}

	internal static KRFloat* RegistryFloatInit(KRFloat* self) {
		RegistryValueReset((KRValue*)KRNodeInit(self, "KRFloat"));
		return self;
	}

	internal static KRString* RegistryStringInit(KRString* self) {
		KRNodeInit(self, "KRString");
		CStringInit((CStringT*)((byte*)self + 32));
		return self;
	}

	internal static KSparseArray* SparseArrayInit(KSparseArray* self) {
		ListInit((KList*)self);
		*(int*)((byte*)self + 16) = 0;
		return self;
	}

	internal static void SparseArrayDestroy(KSparseArray* self) {
		*(int*)((byte*)self + 16) = 0;
		ListDestroy((KList*)self);
	}

	/// <summary>
	/// CMap::RemoveAll once the last assoc is freed: the hash table (+4) and the chain of assoc
	/// blocks (+20, each block's next at +0) are freed, the count (+12) and free list (+16) cleared.
	/// </summary>
	internal static void CellIDMapRemoveAll(CellIDMap* self) {
		byte* map = (byte*)self;
		delete((void*)*(int*)(map + 4));
		for (int block = *(int*)(map + 20); block != 0;) {
			int next = *(int*)block;
			delete((void*)block);
			block = next;
		}
		*(int*)(map + 4) = 0;
		*(int*)(map + 12) = 0;
		*(int*)(map + 16) = 0;
		*(int*)(map + 20) = 0;
	}

	/// <summary>
	/// A field athlete has a result when the preferred mark is a positive measurement (zero is no
	/// mark, a negative one a special result).
	/// </summary>
	internal static bool AthleteHasFieldMark(CAthlete* ath) => ath->PreferredMark.Measurement > 0.0;

	/// <summary>
	/// Adds one empty athlete at the end of the heat's athletes (+64) and returns its index.
	/// </summary>
	internal static int HeatAddAthlete(CLHeat* heat) {
		int index = *(int*)((byte*)heat + 72);
		AthleteArraySetSize((AthleteArray*)((byte*)heat + 64), index + 1, -1);
		return index;
	}

	/// <summary>
	/// Nonzero when the athlete's mark at the height index (the marks at +252; outside them
	/// MarkArrayGetAt throws) holds the code in the given attempt (0 InCompType, 1 CompCode, 2
	/// Auxiliary), or in any of the three when the attempt is -1.
	/// </summary>
	internal static int HeatAttemptHasCode(CLHeat* heat, CAthlete* athlete, ushort heightIndex, int attempt, int code) {
		int* codes = &MarkArrayGetAt(&athlete->HistoricResults, heightIndex)->InCompType;
		for (int i = 0; i < 3; i++) {
			if ((attempt < 0 || attempt == i) && codes[i] == code) {
				return 1;
			}
		}
		return 0;
	}

	/// <summary>
	/// Event assignment: the plain fields are copied, the rounds (+48) element by element through
	/// CopyRound and the affiliations (+72) through CopyAffiliationArray.
	/// </summary>
	internal static CLEvent* CopyEvent(CLEvent* dest, CLEvent* evt) {
		if (dest != evt) {
			memmove((byte*)dest + 4, (byte*)evt + 4, 44);
			*(int*)((byte*)dest + 68) = *(int*)((byte*)evt + 68);
			RoundArray* rounds = (RoundArray*)((byte*)dest + 48), src = (RoundArray*)((byte*)evt + 48);
			RoundArraySetSize(rounds, src->m_nSize, -1);
			for (int i = 0; i < src->m_nSize; i++) {
				CopyRound(rounds->m_pData + i, src->m_pData + i);
			}
			CopyAffiliationArray((AffiliationArray*)((byte*)dest + 72), (AffiliationArray*)((byte*)evt + 72));
		}
		return dest;
	}

	internal static CLRound* CopyRound(CLRound* dest, CLRound* rnd) {
		if (dest != rnd) {
			CStringAssign((CStringT*)((byte*)dest + 4), (CStringT*)((byte*)rnd + 4));
			memmove((byte*)dest + 8, (byte*)rnd + 8, 12);
			memmove((byte*)dest + 116, (byte*)rnd + 116, 16);
		}
		return dest;
	}

	internal static CSeedInfo* CopySeedInfo(CSeedInfo* dest, CSeedInfo* info) {
		if (dest != info) {
			memmove((byte*)dest + 4, (byte*)info + 4, 20);
		}
		return dest;
	}

	// LTime: the time in milliseconds is the int48 at +0; a positive one is usable, zero is unset
	// and a negative one a special result.
	internal static LTime* TimeInit(LTime* t) {
		Int48Assign(&t->Time, 0);
		Int48Assign(&t->SplitTime, 0);
		t->Place = 0;
		return t;
	}

	internal static int TimeGetMilliseconds(LTime* t) => Int48ToInt32((int48*)t);

	internal static int TimeIsValid(LTime* t) {
		return Int48IsNegative((int48*)t) == 0 && (*(int*)t != 0 || *(short*)((byte*)t + 4) != 0) ? 1 : 0;
	}

	/// <summary>
	/// Sets text to the time cut to the precision (a unit in milliseconds; null or not positive
	/// gives thousandths), with hours and minutes only when reached and gTimeSeparator between the
	/// parts: 12345 at 10 gives "12.34", 62345 gives "1:02.34". The scoreboard passes 0 for unused1
	/// and unused2, which this format does not use.
	/// </summary>
	internal static void TimeFormat(LTime* t, CStringEx* text, int48* precision, int unused1, int unused2) {
		int unit = precision != null && Int48ToInt32(precision) > 0 ? Int48ToInt32(precision) : 1;
		int ms = TimeGetMilliseconds(t) / unit * unit, s = ms / 1000, m = s / 60;
		string result = m >= 60 ? $"{m / 60}{gTimeSeparator}{m % 60:00}{gTimeSeparator}{s % 60:00}" : m > 0 ? $"{m}{gTimeSeparator}{s % 60:00}" : s.ToString();
		int digits = unit >= 1000 ? 0 : unit >= 100 ? 1 : unit >= 10 ? 2 : 3;
		if (digits > 0) {
			result += gDecimalSeparator + (ms % 1000).ToString("000").Substring(0, digits);
		}
		SetStr(text, result);
	}
}
