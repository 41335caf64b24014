// Records, times, text files, the settings tree and lists.
internal unsafe partial class Module1 {
	internal static char egt, egu, ehf, ehm;
	internal static int CompareAthletePerformances(CAthlete* ath1, CAthlete* ath2, int other, void* pData) => throw new System.NotImplementedException();
	internal static int CompareAthletePerformances_BrkTiesWithHEPlace(CAthlete* ath1, CAthlete* ath2, int other, void* pData) => throw new System.NotImplementedException();
	internal static void jta() => throw new System.NotImplementedException();
	internal static int jul(CFileEx* self, char c) => throw new System.NotImplementedException();
	internal static void jut(CFileEx* self, CStringEx* path) => throw new System.NotImplementedException();
	internal static void jvo(int48* self, int bit) => throw new System.NotImplementedException();
	internal static KList* jwq(KList* list) => throw new System.NotImplementedException();
	internal static void jws(KList* list) => throw new System.NotImplementedException();
	internal static int jwv(KList* list, KListItem* item, int index) => throw new System.NotImplementedException();
	internal static KListItem* jwy(KList* list, KListItem* item) => throw new System.NotImplementedException();
	internal static void jwz(KList* list, KListItem* item) => throw new System.NotImplementedException();
	internal static bool jyt(KRNode* self, CStringEx* name) => throw new System.NotImplementedException();
	internal static void jyv(KRNode* self, CFileEx* file) => throw new System.NotImplementedException();
	internal static void jyw(KRNode* self, CFileEx* file) => throw new System.NotImplementedException();
	internal static void jzb(KRValue* self) => throw new System.NotImplementedException();
	internal static bool jzc(KRValue* self, CStringEx* value) => throw new System.NotImplementedException();
	internal static void jzd(KRValue* self, CStringEx* value) => throw new System.NotImplementedException();
	internal static KRGroup* jzj(KRGroup* self) => throw new System.NotImplementedException();
	internal static KRBool* kak(KRBool* self) => throw new System.NotImplementedException();
	internal static KRInt* kat(KRInt* self) => throw new System.NotImplementedException();
	internal static KRFloat* kbc(KRFloat* self) => throw new System.NotImplementedException();
	internal static KRString* kbl(KRString* self) => throw new System.NotImplementedException();
	internal static KSparseArray* kgc(KSparseArray* self) => throw new System.NotImplementedException();
	internal static void kge(KSparseArray* self) => throw new System.NotImplementedException();
	internal static void lai(ga* self) => throw new System.NotImplementedException();
	internal static bool lom(CAthlete* a) => throw new System.NotImplementedException();
	internal static int mja(CLHeat* heat) => throw new System.NotImplementedException();
	internal static int mjg(CLHeat* heat, CAthlete* athlete, ushort heightIndex, int attempt, int code) => throw new System.NotImplementedException();
	internal static CLEvent* mbb(CLEvent* a, CLEvent* evt) => throw new System.NotImplementedException();
	internal static CLRound* ntc(CLRound* a, CLRound* rnd) => throw new System.NotImplementedException();
	internal static CSeedInfo* nzx(CSeedInfo* a, CSeedInfo* info) => throw new System.NotImplementedException();
	internal static LTime* msz(LTime* t) => throw new System.NotImplementedException();
	internal static int mtb(LTime* t) => throw new System.NotImplementedException();
	internal static int mtc(LTime* t) => throw new System.NotImplementedException();
	internal static void mte(LTime* t, CStringEx* text, int48* precision, int a, int b) => throw new System.NotImplementedException();
}
