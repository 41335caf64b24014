/*
 * Handles dialog-data exchange, control enabling and grid selection for a set of MFC option
 * property pages, the property sheet that holds them, and several print dialogs. Each page or
 * dialog arrives as a raw pointer, and its members are read and written at fixed byte offsets.
 * DoDataExchange binds those offsets to control IDs, and CWndUpdateData with 1 or 0 moves values
 * from controls to members or back. Most button handlers read the controls into the members first,
 * then re-enable controls and retint or reselect the grid embedded in the dialog. The scoreboard
 * page also maps serial-port, baud, framing and network-port settings to combo-box selections.
 */
using System;

internal partial class Module1
{
    /// <summary>
    /// Binds the control with ID 1228 to the member at +168, and two check boxes to the ints at
    /// +284 and +288, which hold 0 or 1 after a save.
    /// </summary>
    internal static unsafe void OptionsPrintingPageDoDataExchange(COptionsPrintingPage* page, CDataExchange* pDX)
    {
        DDX_Control(pDX, 1228, (CWnd*)((nint)page + 168));
        DDX_Check(pDX, 1412, (int*)((nint)page + 284));
        DDX_Check(pDX, 1413, (int*)((nint)page + 288));
    }

    /// <summary>
    /// The page argument is not used, so every instance gets the same class-level message map. The
    /// other message-map getters below work the same way.
    /// </summary>
    internal static unsafe AFX_MSGMAP* GetOptionsPrintingPageMessageMap(COptionsPrintingPage* page)
    {
        return GetOptionsPrintingPageThisMessageMap();
    }

    internal static unsafe CObject* CreateOptionsResultsPage()
    {
        // 0x124 is 292 bytes, which covers the members that OptionsResultsPageDoDataExchange
        // touches, up to the int at +284.
        COptionsResultsPage* page = (COptionsResultsPage*)@new(0x124u);
        COptionsResultsPage* result = null;
        // This flag turns true only after initialization returns. If OptionsResultsPageInit
        // throws, the finally block frees the raw allocation and the exception keeps propagating.
        bool constructed = false;
        try
        {
            // When @new returns null, initialization is skipped, the flag is still set, and the
            // method returns null without freeing anything.
            if (page != null)
            {
                result = OptionsResultsPageInit(page);
            }
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                CObjectOperatorDelete((void*)page);
            }
        }
        return (CObject*)result;
    }

    internal static unsafe CRuntimeClass* GetOptionsResultsPageBaseClass()
    {
        return PropertyPageClass();
    }

    /// <summary>
    /// Binds control 1226 to the member at +168 and one check box to the int at +284, within the
    /// 292-byte allocation made above.
    /// </summary>
    internal static unsafe void OptionsResultsPageDoDataExchange(COptionsResultsPage* page, CDataExchange* pDX)
    {
        DDX_Control(pDX, 1226, (CWnd*)((nint)page + 168));
        DDX_Check(pDX, 1189, (int*)((nint)page + 284));
    }

    internal static unsafe AFX_MSGMAP* GetOptionsResultsPageMessageMap(COptionsResultsPage* page)
    {
        return GetOptionsResultsPageThisMessageMap();
    }

    internal static unsafe CRuntimeClass* GetOptionsScoreboardPageBaseClass()
    {
        return PropertyPageClass();
    }

    /// <summary>
    /// In MFC this exchange runs in one direction per call. On a save it reads the controls into
    /// the members at +1980 to +2584, and on a load it writes those members back to the controls.
    /// </summary>
    internal static unsafe void OptionsScoreboardPageDoDataExchange(COptionsScoreboardPage* page, CDataExchange* pDX)
    {
        DDX_Control(pDX, 1083, (CWnd*)((nint)page + 168));
        DDX_Control(pDX, 1333, (CWnd*)((nint)page + 1284));
        DDX_Control(pDX, 1346, (CWnd*)((nint)page + 1400));
        DDX_Control(pDX, 1345, (CWnd*)((nint)page + 1516));
        DDX_Control(pDX, 1347, (CWnd*)((nint)page + 1632));
        DDX_Control(pDX, 1341, (CWnd*)((nint)page + 1748));
        DDX_Control(pDX, 1354, (CWnd*)((nint)page + 1864));
        // The int at +1980 belongs to edit 1342. It is validated immediately after it is read, so
        // a failure is reported against that edit. For example, 1000 fails and 999 passes.
        int* number = (int*)((nint)page + 1980);
        DDX_Text(pDX, 1342, number);
        DDV_MinMaxInt(pDX, *number, 0, 999);
        CString* firstText = (CString*)((nint)page + 1984);
        DDX_Text(pDX, 1343, firstText);
        // Each length limit follows its own text exchange. A too-long value fails validation
        // here, not when it is read. The first text field allows 3 characters and the second 4.
        DDV_MaxChars(pDX, firstText, 3);
        CString* secondText = (CString*)((nint)page + 1988);
        DDX_Text(pDX, 1344, secondText);
        DDV_MaxChars(pDX, secondText, 4);
        // DDX_Radio stores the zero-based index of the checked button in the group that starts at
        // 1334, or 1350 on the next line, and stores -1 when none is checked.
        DDX_Radio(pDX, 1334, (int*)((nint)page + 1992));
        DDX_Radio(pDX, 1350, (int*)((nint)page + 1996));
        // The combo boxes bound here are used later through the int 32 bytes into each object
        // (+2032, +2148, +2264, +2380, +2496), which SendMessageW receives as the window handle.
        DDX_Control(pDX, 1336, (CWnd*)((nint)page + 2000));
        DDX_Control(pDX, 1337, (CWnd*)((nint)page + 2116));
        DDX_Control(pDX, 1339, (CWnd*)((nint)page + 2232));
        DDX_Control(pDX, 1338, (CWnd*)((nint)page + 2348));
        DDX_Control(pDX, 1340, (CWnd*)((nint)page + 2464));
        DDX_Text(pDX, 1349, (CString*)((nint)page + 2580));
        // Edit 1348 is exchanged as an int at +2584. OptionsScoreboardPageGetNetworkPort and
        // OptionsScoreboardPageSetNetworkPort use it.
        DDX_Text(pDX, 1348, (int*)((nint)page + 2584));
    }

    internal static unsafe AFX_MSGMAP* GetOptionsScoreboardPageMessageMap(COptionsScoreboardPage* page)
    {
        return GetOptionsScoreboardPageThisMessageMap();
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool OptionsScoreboardPageSelectRow(COptionsScoreboardPage* page, int sel)
    {
        // The current settings are stored while the old row is still selected. The new row's
        // settings are shown only after the selection has moved.
        OptionsScoreboardPageStoreSettings(page);
        // Selects the single row sel across columns 0 to count - 1, where the count is the int at
        // +444, 276 bytes into the grid at +168. With 4 columns and sel 2, the range is
        // (2,0)-(2,3). The method returns true in every case.
        GridSetSelectedRange((CGridCtrl*)((nint)page + 168), sel, 0, sel, *(int*)((nint)page + 444) - 1, 0, 1);
        OptionsScoreboardPageShowSettings(page);
        return true;
    }

    /// <summary>
    /// This body matches nhg and nhh: each forwards to OptionsScoreboardPageEnableCheckBox.
    /// </summary>
    internal static unsafe void nhf(COptionsScoreboardPage* page)
    {
        OptionsScoreboardPageEnableCheckBox(page);
    }

    internal static unsafe void nhg(COptionsScoreboardPage* page)
    {
        OptionsScoreboardPageEnableCheckBox(page);
    }

    internal static unsafe void nhh(COptionsScoreboardPage* page)
    {
        OptionsScoreboardPageEnableCheckBox(page);
    }

    internal static unsafe void OptionsScoreboardPageEnableCheckBox(COptionsScoreboardPage* page)
    {
        // Enabling the button at +1748 (ID 1341) first means the CWndIsWindowEnabled test in
        // OptionsScoreboardPageEnableCheckedFields passes. After that, edits 1342–1344 depend only
        // on whether the button is checked.
        CWndEnableWindow((CWnd*)((nint)page + 1748), 1);
        OptionsScoreboardPageEnableCheckedFields(page);
    }

    internal static unsafe void OptionsScoreboardPageEnableCheckedFields(COptionsScoreboardPage* page)
    {
        bool enable;
        int state;
        // 0xF0 is BM_GETCHECK, so this is nonzero only when the button at +1748 is checked. The
        // button must also pass CWndIsWindowEnabled. The three edit fields are enabled only when
        // both are true.
        if (SendMessageW(*(int*)((nint)page + 1780), 0xF0u, 0u, 0) != 0 && CWndIsWindowEnabled((CWnd*)((nint)page + 1748)) != 0)
        {
            state = 1;
        }
        else
        {
            state = 0;
        }
        // state is only ever 0 or 1, so enable is true exactly when both tests passed.
        enable = (byte)state != 0;
        // Edits 1342, 1343 and 1344 are the number and the two length-limited texts exchanged in
        // OptionsScoreboardPageDoDataExchange.
        CWndEnableWindow(CWndGetDlgItem((CWnd*)page, 1342), enable ? 1 : 0);
        CWndEnableWindow(CWndGetDlgItem((CWnd*)page, 1343), enable ? 1 : 0);
        CWndEnableWindow(CWndGetDlgItem((CWnd*)page, 1344), enable ? 1 : 0);
    }

    internal static unsafe void OptionsScoreboardPageOnCheckBoxChanged(COptionsScoreboardPage* page)
    {
        OptionsScoreboardPageEnableCheckedFields(page);
    }

    internal static unsafe void OptionsScoreboardPageOnSelectLinkSetting(COptionsScoreboardPage* page)
    {
        // 327 is CB_GETCURSEL. When nothing is selected, the returned -1 goes to
        // GetScoreboardSettingsStringAt, and a null item skips the update.
        KRString* item = GetScoreboardSettingsStringAt(SendMessageW(*(int*)((nint)page + 1896), 327u, 0u, 0));
        if (item != null)
        {
            // The string object 32 bytes into the returned item is applied, with the flag set to
            // 1.
            OptionsScoreboardPageApplyLinkSetting(page, (CStringEx*)((nint)item + 32), 1);
        }
    }

    internal static unsafe void OptionsScoreboardPageOnOK(COptionsScoreboardPage* page)
    {
        // The page's current settings are stored before the base OnOK runs.
        OptionsScoreboardPageStoreSettings(page);
        CPropertyPageOnOK((CPropertyPage*)page);
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool OptionsScoreboardPageGetPort(COptionsScoreboardPage* page, int* value)
    {
        // Maps the combo selection (read via CB_GETCURSEL) to a signed value. Selections at or
        // past the count at +1280 become negative values, for example count 5 with selection 5
        // gives -1 and selection 6 gives -2. Lower selections are shifted down by one and passed
        // through SerialPortIndexToNumber.
        int selection = SendMessageW(*(int*)((nint)page + 2032), 327u, 0u, 0);
        int count = *(int*)((nint)page + 1280);
        // Selection 0 passes -1 to SerialPortIndexToNumber. If the combo has no selection,
        // CB_GETCURSEL returns -1 and, when the count is non-negative, -2 is passed. The method
        // returns true in every case.
        if (selection >= count)
        {
            *value = count - selection - 1;
        }
        else
        {
            *value = SerialPortIndexToNumber(selection - 1);
        }
        return true;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool OptionsScoreboardPageSetPort(COptionsScoreboardPage* page, int index)
    {
        // This is the inverse of the mapping above. A negative index maps to count - index - 1, for
        // example -1 with count 5 gives selection 5. A non-negative index goes through
        // SerialPortNumberToIndex and is shifted up by one, because selection 0 sits before those
        // entries.
        int value;
        if (index < 0)
        {
            // For example, count 5 and index -2 gives selection 6. That matches the mapping in
            // OptionsScoreboardPageGetPort.
            value = *(int*)((nint)page + 1280) - index - 1;
            // 334 is CB_SETCURSEL. The UI is refreshed afterwards through
            // OptionsScoreboardPageEnableLinkFields.
            SendMessageW(*(int*)((nint)page + 2032), 334u, (uint)value, 0);
        }
        else
        {
            value = SerialPortNumberToIndex(index) + 1;
            SendMessageW(*(int*)((nint)page + 2032), 334u, (uint)value, 0);
        }
        // CB_SETCURSEL sends no selection-change notification, so
        // OptionsScoreboardPageOnPortChanged does not run by itself. This explicit call is what
        // refreshes the link fields.
        OptionsScoreboardPageEnableLinkFields(page);
        return true;
    }

    internal static unsafe void OptionsScoreboardPageSetBaudRate(COptionsScoreboardPage* page, int baudRate)
    {
        // The 14 supported rates map in ascending order to combo indices 0 to 13. For example,
        // 9600 selects index 6 and 115200 selects index 13.
        switch (baudRate)
        {
            case 110:
                SendMessageW(*(int*)((nint)page + 2148), 334u, 0u, 0);
                break;
            case 300:
                SendMessageW(*(int*)((nint)page + 2148), 334u, 1u, 0);
                break;
            case 600:
                SendMessageW(*(int*)((nint)page + 2148), 334u, 2u, 0);
                break;
            case 1200:
                SendMessageW(*(int*)((nint)page + 2148), 334u, 3u, 0);
                break;
            case 2400:
                SendMessageW(*(int*)((nint)page + 2148), 334u, 4u, 0);
                break;
            case 4800:
                SendMessageW(*(int*)((nint)page + 2148), 334u, 5u, 0);
                break;
            case 9600:
                SendMessageW(*(int*)((nint)page + 2148), 334u, 6u, 0);
                break;
            case 12800:
                SendMessageW(*(int*)((nint)page + 2148), 334u, 7u, 0);
                break;
            case 14400:
                SendMessageW(*(int*)((nint)page + 2148), 334u, 8u, 0);
                break;
            case 19200:
                SendMessageW(*(int*)((nint)page + 2148), 334u, 9u, 0);
                break;
            case 38400:
                SendMessageW(*(int*)((nint)page + 2148), 334u, 10u, 0);
                break;
            case 56000:
                SendMessageW(*(int*)((nint)page + 2148), 334u, 11u, 0);
                break;
            case 57600:
                SendMessageW(*(int*)((nint)page + 2148), 334u, 12u, 0);
                break;
            case 115200:
                SendMessageW(*(int*)((nint)page + 2148), 334u, 13u, 0);
                break;
            default:
                // Any other rate sends -1, which clears the combo's selection. The other setters
                // below handle unknown values the same way.
                SendMessageW(*(int*)((nint)page + 2148), 334u, 0xFFFFFFFFu, 0);
                break;
        }
        // UpdateData with 0 runs the whole exchange in the load direction. Every bound edit and
        // radio group is rewritten from its member, so text typed but not yet saved is replaced.
        CWndUpdateData((CWnd*)page, 0);
    }

    internal static unsafe void OptionsScoreboardPageSetDataBits(COptionsScoreboardPage* page, int setting)
    {
        // Settings 0 to 4 select the matching combo index in the box at +2232, and anything else
        // clears the selection.
        switch (setting)
        {
            case 0:
                SendMessageW(*(int*)((nint)page + 2264), 334u, 0u, 0);
                break;
            case 1:
                SendMessageW(*(int*)((nint)page + 2264), 334u, 1u, 0);
                break;
            case 2:
                SendMessageW(*(int*)((nint)page + 2264), 334u, 2u, 0);
                break;
            case 3:
                SendMessageW(*(int*)((nint)page + 2264), 334u, 3u, 0);
                break;
            case 4:
                SendMessageW(*(int*)((nint)page + 2264), 334u, 4u, 0);
                break;
            default:
                SendMessageW(*(int*)((nint)page + 2264), 334u, 0xFFFFFFFFu, 0);
                break;
        }
        CWndUpdateData((CWnd*)page, 0);
    }

    internal static unsafe void OptionsScoreboardPageSetParity(COptionsScoreboardPage* page, int setting)
    {
        // The cases are out of order, but each of 0 to 4 still selects the index equal to its
        // value.
        switch (setting)
        {
            case 0:
                SendMessageW(*(int*)((nint)page + 2380), 334u, 0u, 0);
                break;
            case 2:
                SendMessageW(*(int*)((nint)page + 2380), 334u, 2u, 0);
                break;
            case 3:
                SendMessageW(*(int*)((nint)page + 2380), 334u, 3u, 0);
                break;
            case 1:
                SendMessageW(*(int*)((nint)page + 2380), 334u, 1u, 0);
                break;
            case 4:
                SendMessageW(*(int*)((nint)page + 2380), 334u, 4u, 0);
                break;
            default:
                SendMessageW(*(int*)((nint)page + 2380), 334u, 0xFFFFFFFFu, 0);
                break;
        }
        CWndUpdateData((CWnd*)page, 0);
    }

    internal static unsafe void OptionsScoreboardPageSetStopBits(COptionsScoreboardPage* page, int setting)
    {
        // Only settings 0, 1 and 2 select an entry, at the same index. Any other value clears the
        // combo.
        switch (setting)
        {
            case 0:
                SendMessageW(*(int*)((nint)page + 2496), 334u, 0u, 0);
                break;
            case 1:
                SendMessageW(*(int*)((nint)page + 2496), 334u, 1u, 0);
                break;
            case 2:
                SendMessageW(*(int*)((nint)page + 2496), 334u, 2u, 0);
                break;
            default:
                SendMessageW(*(int*)((nint)page + 2496), 334u, 0xFFFFFFFFu, 0);
                break;
        }
        CWndUpdateData((CWnd*)page, 0);
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool OptionsScoreboardPageGetNetworkPort(COptionsScoreboardPage* page, ushort* value)
    {
        // Reads the controls into the members first, so +2584 holds what is in edit 1348 at this
        // moment.
        CWndUpdateData((CWnd*)page, 1);
        *(short*)value = (short)(*(int*)((nint)page + 2584));
        return true;
    }

    internal static unsafe void OptionsScoreboardPageSetNetworkPort(COptionsScoreboardPage* page, ushort value)
    {
        *(int*)((nint)page + 2584) = value;
        CWndUpdateData((CWnd*)page, 0);
    }

    internal static unsafe void OptionsScoreboardPageOnPortChanged(COptionsScoreboardPage* page)
    {
        OptionsScoreboardPageEnableLinkFields(page);
    }

    internal static unsafe CObject* CreateOptionsScoringPage()
    {
        // 0x524 is 1316 bytes, which covers the members up to the string at +1288 that
        // OptionsScoringPageDoDataExchange binds. Allocation, cleanup on a throw, and a null
        // result behave as in CreateOptionsResultsPage.
        COptionsScoringPage* page = (COptionsScoringPage*)@new(0x524u);
        COptionsScoringPage* result = null;
        bool constructed = false;
        try
        {
            if (page != null)
            {
                result = OptionsScoringPageInit(page);
            }
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                CObjectOperatorDelete((void*)page);
            }
        }
        return (CObject*)result;
    }

    internal static unsafe CRuntimeClass* GetOptionsScoringPageBaseClass()
    {
        return PropertyPageClass();
    }

    /// <summary>
    /// Binds the grid control 1247 at +168, a check box at +1272, and four text members at +1276 to
    /// +1288.
    /// </summary>
    internal static unsafe void OptionsScoringPageDoDataExchange(COptionsScoringPage* page, CDataExchange* pDX)
    {
        DDX_Control(pDX, 1247, (CWnd*)((nint)page + 168));
        DDX_Check(pDX, 1249, (int*)((nint)page + 1272));
        DDX_Text(pDX, 1252, (CString*)((nint)page + 1276));
        DDX_Text(pDX, 1253, (CString*)((nint)page + 1280));
        DDX_Text(pDX, 1258, (CString*)((nint)page + 1284));
        DDX_Text(pDX, 1260, (CString*)((nint)page + 1288));
    }

    internal static unsafe AFX_MSGMAP* GetOptionsScoringPageMessageMap(COptionsScoringPage* page)
    {
        return GetOptionsScoringPageThisMessageMap();
    }

    internal static unsafe CObject* CreateOptionsSeedingPage()
    {
        // 0xC4 is 196 bytes. Failure handling matches the other page factories.
        COptionsSeedingPage* page = (COptionsSeedingPage*)@new(0xC4u);
        COptionsSeedingPage* result = null;
        bool constructed = false;
        try
        {
            if (page != null)
            {
                result = OptionsSeedingPageInit(page);
            }
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                CObjectOperatorDelete((void*)page);
            }
        }
        return (CObject*)result;
    }

    internal static unsafe CRuntimeClass* GetOptionsSeedingPageBaseClass()
    {
        return PropertyPageClass();
    }

    internal static unsafe void OptionsSeedingPageDoDataExchange(COptionsSeedingPage* page, CDataExchange* pDX)
    {
    }

    internal static unsafe AFX_MSGMAP* GetOptionsSeedingPageMessageMap(COptionsSeedingPage* page)
    {
        return GetOptionsSeedingPageThisMessageMap();
    }

    internal static unsafe CRuntimeClass* GetOptionsSheetBaseClass()
    {
        // The options sheet derives from the property-sheet class, while its pages derive from the
        // property-page class.
        return PropertySheetClass();
    }

    internal static unsafe AFX_MSGMAP* GetOptionsSheetMessageMap(COptionsSheet* sheet)
    {
        return GetOptionsSheetThisMessageMap();
    }

    internal static unsafe void OptionsSheetAddPages(COptionsSheet* sheet)
    {
        // The eight pages live inside the sheet object at these offsets, so the sheet holds their
        // storage. Tabs appear in call order, which puts the page at +2888 before the page at
        // +2592.
        CPropertySheetAddPage((CPropertySheet*)sheet, (CPropertyPage*)((nint)sheet + 204));
        CPropertySheetAddPage((CPropertySheet*)sheet, (CPropertyPage*)((nint)sheet + 628));
        CPropertySheetAddPage((CPropertySheet*)sheet, (CPropertyPage*)((nint)sheet + 1924));
        CPropertySheetAddPage((CPropertySheet*)sheet, (CPropertyPage*)((nint)sheet + 2104));
        CPropertySheetAddPage((CPropertySheet*)sheet, (CPropertyPage*)((nint)sheet + 2300));
        CPropertySheetAddPage((CPropertySheet*)sheet, (CPropertyPage*)((nint)sheet + 2888));
        CPropertySheetAddPage((CPropertySheet*)sheet, (CPropertyPage*)((nint)sheet + 2592));
        CPropertySheetAddPage((CPropertySheet*)sheet, (CPropertyPage*)((nint)sheet + 4204));
    }

    internal static unsafe void OptionsSheetDisableControl(COptionsSheet* sheet, uint ID)
    {
        // Disables the sheet's child control with this ID. OptionsSheetEnableControl below enables it.
        CWndEnableWindow(CWndGetDlgItem((CWnd*)sheet, (int)ID), 0);
    }

    internal static unsafe void OptionsSheetEnableControl(COptionsSheet* sheet, uint ID)
    {
        CWndEnableWindow(CWndGetDlgItem((CWnd*)sheet, (int)ID), 1);
    }

    internal static unsafe CPlacePoints* PlacePointsAssign(CPlacePoints* points, CPlacePoints* source)
    {
        // The self-assignment check skips the copy when both pointers are the same object. Only
        // the three 16-bit values at +4, +6 and +8 are copied, and the first four bytes are left
        // untouched.
        if (points != source)
        {
            *(short*)((nint)points + 4) = *(short*)((nint)source + 4);
            *(short*)((nint)points + 6) = *(short*)((nint)source + 6);
            *(short*)((nint)points + 8) = *(short*)((nint)source + 8);
        }
        // Returns the destination, so assignments can be chained.
        return points;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool MarkupAddElement(CMarkup* markup, char* szName, char* szData)
    {
        // Differs from MarkupAddChildElement only in the last flag passed to MarkupAddOrInsertElement.
        return MarkupAddOrInsertElement(markup, szName, szData, false, false);
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool MarkupAddChildElement(CMarkup* markup, char* szName, char* szData)
    {
        // This variant passes true as the last flag.
        return MarkupAddOrInsertElement(markup, szName, szData, false, true);
    }

    internal static unsafe void PrintEntriesDlgDoDataExchange(CPrintEntriesDlg* dlg, CDataExchange* pDX)
    {
        DDX_Radio(pDX, 1144, (int*)((nint)dlg + 148));
        DDX_Radio(pDX, 1140, (int*)((nint)dlg + 152));
        DDX_Radio(pDX, 1468, (int*)((nint)dlg + 156));
        DDX_Check(pDX, 1387, (int*)((nint)dlg + 160));
        DDX_Check(pDX, 1388, (int*)((nint)dlg + 164));
        // The grid at +168 is used by the tint and selection helpers. Its window handle is the int
        // at +200, 32 bytes into the grid object.
        DDX_Control(pDX, 1279, (CWnd*)((nint)dlg + 168));
    }

    internal static unsafe AFX_MSGMAP* GetPrintEntriesDlgMessageMap(CPrintEntriesDlg* dlg)
    {
        return GetPrintEntriesDlgThisMessageMap();
    }

    internal static unsafe void PrintEntriesDlgTintGrid(CPrintEntriesDlg* dlg, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool enable)
    {
        int color;
        int row;
        int column;
        int columnCount;
        uint background;
        // The value 13882323 is used for false and 16777215 for true, and is passed to every cell
        // as its background.
        if (!enable)
        {
            color = 13882323;
        }
        else
        {
            color = 16777215;
        }
        background = (uint)color;
        // Covers rows from the value at +440 up to, but not including, the value at +436, and
        // columns from +448 up to +444. With 1, 4, 1 and 3, six cells are colored, (1,1) through
        // (3,2). Nothing is colored when a start value is not below its end.
        row = *(int*)((nint)dlg + 440);
        if (row < *(int*)((nint)dlg + 436))
        {
            columnCount = *(int*)((nint)dlg + 444);
            do
            {
                column = *(int*)((nint)dlg + 448);
                if (column < columnCount)
                {
                    do
                    {
                        GridSetItemBkColour((CGridCtrl*)((nint)dlg + 168), row, column, background);
                        column = column + 1;
                        // The column bound is read again after each cell, so a change to +444
                        // during the loop takes effect immediately.
                        columnCount = *(int*)((nint)dlg + 444);
                    }
                    while (column < columnCount);
                }
                row = row + 1;
            }
            while (row < *(int*)((nint)dlg + 436));
        }
    }

    internal static unsafe void PrintEntriesDlgApplyFirstKind(CPrintEntriesDlg* dlg)
    {
        // Disables the grid and its related controls, enables group 1467–1469, and tints the grid
        // with the disabled color.
        CWndEnableWindow(CWndGetDlgItem((CWnd*)dlg, 1289), 0);
        CWndEnableWindow(CWndGetDlgItem((CWnd*)dlg, 1290), 0);
        CWndEnableWindow(CWndGetDlgItem((CWnd*)dlg, 1279), 0);
        CWndEnableWindow(CWndGetDlgItem((CWnd*)dlg, 1388), 0);
        CWndEnableWindow(CWndGetDlgItem((CWnd*)dlg, 1387), 0);
        CWndEnableWindow(CWndGetDlgItem((CWnd*)dlg, 1467), 1);
        CWndEnableWindow(CWndGetDlgItem((CWnd*)dlg, 1468), 1);
        CWndEnableWindow(CWndGetDlgItem((CWnd*)dlg, 1469), 1);
        PrintEntriesDlgTintGrid(dlg, false);
        // Row and column -1 clear the grid's selection, and RedrawWindow then repaints the grid
        // through its handle at +200.
        GridSetSelectedRange((CGridCtrl*)((nint)dlg + 168), -1, -1, -1, -1, 0, 1);
        RedrawWindow(*(int*)((nint)dlg + 200), 0, 0, 0x105u);
    }

    internal static unsafe void PrintEntriesDlgApplySecondKind(CPrintEntriesDlg* dlg)
    {
        // This is the reverse of PrintEntriesDlgApplyFirstKind: the grid controls are enabled and
        // the 1467..1469 group is disabled.
        CWndEnableWindow(CWndGetDlgItem((CWnd*)dlg, 1289), 1);
        CWndEnableWindow(CWndGetDlgItem((CWnd*)dlg, 1290), 1);
        CWndEnableWindow(CWndGetDlgItem((CWnd*)dlg, 1279), 1);
        CWndEnableWindow(CWndGetDlgItem((CWnd*)dlg, 1388), 1);
        CWndEnableWindow(CWndGetDlgItem((CWnd*)dlg, 1387), 1);
        CWndEnableWindow(CWndGetDlgItem((CWnd*)dlg, 1467), 0);
        CWndEnableWindow(CWndGetDlgItem((CWnd*)dlg, 1468), 0);
        CWndEnableWindow(CWndGetDlgItem((CWnd*)dlg, 1469), 0);
        PrintEntriesDlgTintGrid(dlg, true);
        GridSetSelectedRange((CGridCtrl*)((nint)dlg + 168), -1, -1, -1, -1, 0, 1);
        RedrawWindow(*(int*)((nint)dlg + 200), 0, 0, 0x105u);
    }

    /// <summary>
    /// The body matches PrintEntriesDlgApplyFirstKind line for line.
    /// </summary>
    internal static unsafe void PrintEntriesDlgApplyThirdKind(CPrintEntriesDlg* dlg)
    {
        CWndEnableWindow(CWndGetDlgItem((CWnd*)dlg, 1289), 0);
        CWndEnableWindow(CWndGetDlgItem((CWnd*)dlg, 1290), 0);
        CWndEnableWindow(CWndGetDlgItem((CWnd*)dlg, 1279), 0);
        CWndEnableWindow(CWndGetDlgItem((CWnd*)dlg, 1388), 0);
        CWndEnableWindow(CWndGetDlgItem((CWnd*)dlg, 1387), 0);
        CWndEnableWindow(CWndGetDlgItem((CWnd*)dlg, 1467), 1);
        CWndEnableWindow(CWndGetDlgItem((CWnd*)dlg, 1468), 1);
        CWndEnableWindow(CWndGetDlgItem((CWnd*)dlg, 1469), 1);
        PrintEntriesDlgTintGrid(dlg, false);
        GridSetSelectedRange((CGridCtrl*)((nint)dlg + 168), -1, -1, -1, -1, 0, 1);
        RedrawWindow(*(int*)((nint)dlg + 200), 0, 0, 0x105u);
    }

    internal static unsafe void nkt(CPrintEntriesDlg* dlg)
    {
        // Reads the controls into the members first, so PrintEntriesDlgEnableControls and the check
        // below see the new radio choices.
        CWndUpdateData((CWnd*)dlg, 1);
        // The radio index at +148 selects which controls to enable.
        PrintEntriesDlgEnableControls(dlg, *(int*)((nint)dlg + 148));
        // The radio group starting at 1140 stores a zero-based index, so 2 means its third button
        // is checked. Only that choice tints the grid with the enabled color.
        if (*(int*)((nint)dlg + 152) == 2)
        {
            PrintEntriesDlgTintGrid(dlg, true);
        }
        else
        {
            PrintEntriesDlgTintGrid(dlg, false);
        }
    }

    /// <summary>
    /// The body matches nkt, as do nkv and nkw.
    /// </summary>
    internal static unsafe void nku(CPrintEntriesDlg* dlg)
    {
        CWndUpdateData((CWnd*)dlg, 1);
        PrintEntriesDlgEnableControls(dlg, *(int*)((nint)dlg + 148));
        if (*(int*)((nint)dlg + 152) == 2)
        {
            PrintEntriesDlgTintGrid(dlg, true);
        }
        else
        {
            PrintEntriesDlgTintGrid(dlg, false);
        }
    }

    internal static unsafe void nkv(CPrintEntriesDlg* dlg)
    {
        CWndUpdateData((CWnd*)dlg, 1);
        PrintEntriesDlgEnableControls(dlg, *(int*)((nint)dlg + 148));
        if (*(int*)((nint)dlg + 152) == 2)
        {
            PrintEntriesDlgTintGrid(dlg, true);
        }
        else
        {
            PrintEntriesDlgTintGrid(dlg, false);
        }
    }

    internal static unsafe void nkw(CPrintEntriesDlg* dlg)
    {
        CWndUpdateData((CWnd*)dlg, 1);
        PrintEntriesDlgEnableControls(dlg, *(int*)((nint)dlg + 148));
        if (*(int*)((nint)dlg + 152) == 2)
        {
            PrintEntriesDlgTintGrid(dlg, true);
        }
        else
        {
            PrintEntriesDlgTintGrid(dlg, false);
        }
    }

    internal static unsafe void PrintEntriesDlgOnSelectAll(CPrintEntriesDlg* dlg)
    {
        // Selects from the first row and column (+440, +448) to the last (+436 - 1, +444 - 1).
        // With 1, 1, 5 and 4, the range is (1,1)-(4,3).
        GridSetSelectedRange((CGridCtrl*)((nint)dlg + 168), *(int*)((nint)dlg + 440), *(int*)((nint)dlg + 448), *(int*)((nint)dlg + 436) - 1, *(int*)((nint)dlg + 444) - 1, 1, 1);
    }

    internal static unsafe void PrintEntriesDlgOnSelectNone(CPrintEntriesDlg* dlg)
    {
        // Row and column -1 clear the selection. Unlike in the Apply methods, the second-to-last
        // flag here is 1.
        GridSetSelectedRange((CGridCtrl*)((nint)dlg + 168), -1, -1, -1, -1, 1, 1);
    }

    internal static unsafe void PrintEventsDlgDoDataExchange(CPrintEventsDlg* dlg, CDataExchange* pDX)
    {
        DDX_Radio(pDX, 1132, (int*)((nint)dlg + 148));
        DDX_Radio(pDX, 1136, (int*)((nint)dlg + 152));
        DDX_Radio(pDX, 1414, (int*)((nint)dlg + 156));
        DDX_Check(pDX, 1424, (int*)((nint)dlg + 160));
        DDX_Check(pDX, 1425, (int*)((nint)dlg + 164));
        // As in the entries dialog, three radio groups and two check boxes sit at +148 to +164,
        // and the grid sits at +168.
        DDX_Control(pDX, 1130, (CWnd*)((nint)dlg + 168));
    }

    internal static unsafe AFX_MSGMAP* GetPrintEventsDlgMessageMap(CPrintEventsDlg* dlg)
    {
        return GetPrintEventsDlgThisMessageMap();
    }

    internal static unsafe void nll(CPrintEventsDlg* dlg)
    {
        // Saves the control values first so PrintEventsDlgEnableControls gets the current radio
        // selections.
        CWndUpdateData((CWnd*)dlg, 1);
        // Both radio indices, from groups 1132 and 1136, go to PrintEventsDlgEnableControls.
        PrintEventsDlgEnableControls(dlg, *(int*)((nint)dlg + 148), *(int*)((nint)dlg + 152));
    }

    internal static unsafe void nlm(CPrintEventsDlg* dlg)
    {
        // The body matches nll, as do nln to nlr.
        CWndUpdateData((CWnd*)dlg, 1);
        PrintEventsDlgEnableControls(dlg, *(int*)((nint)dlg + 148), *(int*)((nint)dlg + 152));
    }

    internal static unsafe void nln(CPrintEventsDlg* dlg)
    {
        CWndUpdateData((CWnd*)dlg, 1);
        PrintEventsDlgEnableControls(dlg, *(int*)((nint)dlg + 148), *(int*)((nint)dlg + 152));
    }

    internal static unsafe void nlo(CPrintEventsDlg* dlg)
    {
        CWndUpdateData((CWnd*)dlg, 1);
        PrintEventsDlgEnableControls(dlg, *(int*)((nint)dlg + 148), *(int*)((nint)dlg + 152));
    }

    internal static unsafe void nlp(CPrintEventsDlg* dlg)
    {
        CWndUpdateData((CWnd*)dlg, 1);
        PrintEventsDlgEnableControls(dlg, *(int*)((nint)dlg + 148), *(int*)((nint)dlg + 152));
    }

    internal static unsafe void nlq(CPrintEventsDlg* dlg)
    {
        CWndUpdateData((CWnd*)dlg, 1);
        PrintEventsDlgEnableControls(dlg, *(int*)((nint)dlg + 148), *(int*)((nint)dlg + 152));
    }

    internal static unsafe void nlr(CPrintEventsDlg* dlg)
    {
        CWndUpdateData((CWnd*)dlg, 1);
        PrintEventsDlgEnableControls(dlg, *(int*)((nint)dlg + 148), *(int*)((nint)dlg + 152));
    }

    internal static unsafe void PrintEventsDlgOnSelectAll(CPrintEventsDlg* dlg)
    {
        // This uses the same grid offsets and range as PrintEntriesDlgOnSelectAll.
        GridSetSelectedRange((CGridCtrl*)((nint)dlg + 168), *(int*)((nint)dlg + 440), *(int*)((nint)dlg + 448), *(int*)((nint)dlg + 436) - 1, *(int*)((nint)dlg + 444) - 1, 1, 1);
    }

    internal static unsafe void PrintEventsDlgOnSelectNone(CPrintEventsDlg* dlg)
    {
        GridSetSelectedRange((CGridCtrl*)((nint)dlg + 168), -1, -1, -1, -1, 1, 1);
    }

    internal static unsafe void PrintFieldScoreSheetsDlgDoDataExchange(CPrintFieldScoreSheetsDlg* dlg, CDataExchange* pDX)
    {
        DDX_Radio(pDX, 1164, (int*)((nint)dlg + 148));
        DDX_Radio(pDX, 1168, (int*)((nint)dlg + 152));
        DDX_Radio(pDX, 1173, (int*)((nint)dlg + 156));
        DDX_Radio(pDX, 1479, (int*)((nint)dlg + 160));
        // Here the grid sits at +164, 4 bytes earlier than in the entries dialog. Its row and
        // column bounds move with it to +432 to +444, still 268 to 280 bytes into the grid object.
        DDX_Control(pDX, 1162, (CWnd*)((nint)dlg + 164));
    }

    internal static unsafe AFX_MSGMAP* GetPrintFieldScoreSheetsDlgMessageMap(CPrintFieldScoreSheetsDlg* dlg)
    {
        return GetPrintFieldScoreSheetsDlgThisMessageMap();
    }

    internal static unsafe void nmf(CPrintFieldScoreSheetsDlg* dlg)
    {
        // Saves the control values first so PrintFieldScoreSheetsDlgEnableControls sees the current
        // radio selections.
        CWndUpdateData((CWnd*)dlg, 1);
        PrintFieldScoreSheetsDlgEnableControls(dlg, *(int*)((nint)dlg + 148), *(int*)((nint)dlg + 152));
    }

    internal static unsafe void nmg(CPrintFieldScoreSheetsDlg* dlg)
    {
        CWndUpdateData((CWnd*)dlg, 1);
        // The body matches nmf, as do nmh to nml.
        PrintFieldScoreSheetsDlgEnableControls(dlg, *(int*)((nint)dlg + 148), *(int*)((nint)dlg + 152));
    }

    internal static unsafe void nmh(CPrintFieldScoreSheetsDlg* dlg)
    {
        CWndUpdateData((CWnd*)dlg, 1);
        PrintFieldScoreSheetsDlgEnableControls(dlg, *(int*)((nint)dlg + 148), *(int*)((nint)dlg + 152));
    }

    internal static unsafe void nmi(CPrintFieldScoreSheetsDlg* dlg)
    {
        CWndUpdateData((CWnd*)dlg, 1);
        PrintFieldScoreSheetsDlgEnableControls(dlg, *(int*)((nint)dlg + 148), *(int*)((nint)dlg + 152));
    }

    internal static unsafe void nmj(CPrintFieldScoreSheetsDlg* dlg)
    {
        CWndUpdateData((CWnd*)dlg, 1);
        PrintFieldScoreSheetsDlgEnableControls(dlg, *(int*)((nint)dlg + 148), *(int*)((nint)dlg + 152));
    }

    internal static unsafe void nmk(CPrintFieldScoreSheetsDlg* dlg)
    {
        CWndUpdateData((CWnd*)dlg, 1);
        PrintFieldScoreSheetsDlgEnableControls(dlg, *(int*)((nint)dlg + 148), *(int*)((nint)dlg + 152));
    }

    internal static unsafe void nml(CPrintFieldScoreSheetsDlg* dlg)
    {
        CWndUpdateData((CWnd*)dlg, 1);
        PrintFieldScoreSheetsDlgEnableControls(dlg, *(int*)((nint)dlg + 148), *(int*)((nint)dlg + 152));
    }

    internal static unsafe void PrintFieldScoreSheetsDlgOnSelectAll(CPrintFieldScoreSheetsDlg* dlg)
    {
        // Selects (+436, +444) to (+432 - 1, +440 - 1). For example, 1, 1, 6 and 3 gives
        // (1,1)-(5,2).
        GridSetSelectedRange((CGridCtrl*)((nint)dlg + 164), *(int*)((nint)dlg + 436), *(int*)((nint)dlg + 444), *(int*)((nint)dlg + 432) - 1, *(int*)((nint)dlg + 440) - 1, 1, 1);
    }

    internal static unsafe void PrintFieldScoreSheetsDlgOnSelectNone(CPrintFieldScoreSheetsDlg* dlg)
    {
        GridSetSelectedRange((CGridCtrl*)((nint)dlg + 164), -1, -1, -1, -1, 1, 1);
    }

    internal static unsafe void PrintFinishLineSheetsDlgDoDataExchange(CPrintFinishLineSheetsDlg* dlg, CDataExchange* pDX)
    {
        DDX_Radio(pDX, 1122, (int*)((nint)dlg + 148));
        DDX_Radio(pDX, 1126, (int*)((nint)dlg + 152));
        DDX_Radio(pDX, 1134, (int*)((nint)dlg + 156));
        DDX_Radio(pDX, 1135, (int*)((nint)dlg + 160));
        // This is the same layout as the field score sheets dialog: four radio groups at +148 to
        // +160 and the grid at +164.
        DDX_Control(pDX, 1120, (CWnd*)((nint)dlg + 164));
    }

    internal static unsafe AFX_MSGMAP* GetPrintFinishLineSheetsDlgMessageMap(CPrintFinishLineSheetsDlg* dlg)
    {
        return GetPrintFinishLineSheetsDlgThisMessageMap();
    }

    internal static unsafe void nmz(CPrintFinishLineSheetsDlg* dlg)
    {
        // Saves the control values first so PrintFinishLineSheetsDlgEnableControls gets the current
        // radio selections.
        CWndUpdateData((CWnd*)dlg, 1);
        // The radio indices from groups 1122 and 1126 are passed on.
        PrintFinishLineSheetsDlgEnableControls(dlg, *(int*)((nint)dlg + 148), *(int*)((nint)dlg + 152));
    }

    internal static unsafe void nna(CPrintFinishLineSheetsDlg* dlg)
    {
        CWndUpdateData((CWnd*)dlg, 1);
        // The body matches nmz, as do nnb to nnf.
        PrintFinishLineSheetsDlgEnableControls(dlg, *(int*)((nint)dlg + 148), *(int*)((nint)dlg + 152));
    }

    internal static unsafe void nnb(CPrintFinishLineSheetsDlg* dlg)
    {
        CWndUpdateData((CWnd*)dlg, 1);
        PrintFinishLineSheetsDlgEnableControls(dlg, *(int*)((nint)dlg + 148), *(int*)((nint)dlg + 152));
    }

    internal static unsafe void nnc(CPrintFinishLineSheetsDlg* dlg)
    {
        CWndUpdateData((CWnd*)dlg, 1);
        PrintFinishLineSheetsDlgEnableControls(dlg, *(int*)((nint)dlg + 148), *(int*)((nint)dlg + 152));
    }

    internal static unsafe void nnd(CPrintFinishLineSheetsDlg* dlg)
    {
        CWndUpdateData((CWnd*)dlg, 1);
        PrintFinishLineSheetsDlgEnableControls(dlg, *(int*)((nint)dlg + 148), *(int*)((nint)dlg + 152));
    }

    internal static unsafe void nne(CPrintFinishLineSheetsDlg* dlg)
    {
        CWndUpdateData((CWnd*)dlg, 1);
        PrintFinishLineSheetsDlgEnableControls(dlg, *(int*)((nint)dlg + 148), *(int*)((nint)dlg + 152));
    }

    internal static unsafe void nnf(CPrintFinishLineSheetsDlg* dlg)
    {
        CWndUpdateData((CWnd*)dlg, 1);
        PrintFinishLineSheetsDlgEnableControls(dlg, *(int*)((nint)dlg + 148), *(int*)((nint)dlg + 152));
    }

    internal static unsafe void PrintFinishLineSheetsDlgOnSelectAll(CPrintFinishLineSheetsDlg* dlg)
    {
        // The bounds at +432 to +444 match the grid at +164, as in the field score sheets dialog.
        GridSetSelectedRange((CGridCtrl*)((nint)dlg + 164), *(int*)((nint)dlg + 436), *(int*)((nint)dlg + 444), *(int*)((nint)dlg + 432) - 1, *(int*)((nint)dlg + 440) - 1, 1, 1);
    }

    internal static unsafe void PrintFinishLineSheetsDlgOnSelectNone(CPrintFinishLineSheetsDlg* dlg)
    {
        GridSetSelectedRange((CGridCtrl*)((nint)dlg + 164), -1, -1, -1, -1, 1, 1);
    }

    internal static unsafe void PrintMeetProgramDlgDoDataExchange(CPrintMeetProgramDlg* dlg, CDataExchange* pDX)
    {
        DDX_Radio(pDX, 1395, (int*)((nint)dlg + 148));
        DDX_Radio(pDX, 1406, (int*)((nint)dlg + 152));
        DDX_Radio(pDX, 1417, (int*)((nint)dlg + 156));
        DDX_Check(pDX, 1409, (int*)((nint)dlg + 160));
        DDX_Check(pDX, 1410, (int*)((nint)dlg + 164));
        DDX_Check(pDX, 1411, (int*)((nint)dlg + 168));
        // The grid sits at +172, after the three check boxes, so its bounds move to +440 to +452.
        DDX_Control(pDX, 1390, (CWnd*)((nint)dlg + 172));
    }

    internal static unsafe AFX_MSGMAP* GetPrintMeetProgramDlgMessageMap(CPrintMeetProgramDlg* dlg)
    {
        return GetPrintMeetProgramDlgThisMessageMap();
    }

    internal static unsafe void nnw(CPrintMeetProgramDlg* dlg)
    {
        // Saves the control values first so PrintMeetProgramDlgEnableControls gets the current
        // radio selections.
        CWndUpdateData((CWnd*)dlg, 1);
        PrintMeetProgramDlgEnableControls(dlg, *(int*)((nint)dlg + 148), *(int*)((nint)dlg + 152));
    }

    internal static unsafe void nnx(CPrintMeetProgramDlg* dlg)
    {
        CWndUpdateData((CWnd*)dlg, 1);
        // The body matches nnw, as do nny to noc.
        PrintMeetProgramDlgEnableControls(dlg, *(int*)((nint)dlg + 148), *(int*)((nint)dlg + 152));
    }

    internal static unsafe void nny(CPrintMeetProgramDlg* dlg)
    {
        CWndUpdateData((CWnd*)dlg, 1);
        PrintMeetProgramDlgEnableControls(dlg, *(int*)((nint)dlg + 148), *(int*)((nint)dlg + 152));
    }

    internal static unsafe void nnz(CPrintMeetProgramDlg* dlg)
    {
        CWndUpdateData((CWnd*)dlg, 1);
        PrintMeetProgramDlgEnableControls(dlg, *(int*)((nint)dlg + 148), *(int*)((nint)dlg + 152));
    }

    internal static unsafe void noa(CPrintMeetProgramDlg* dlg)
    {
        CWndUpdateData((CWnd*)dlg, 1);
        PrintMeetProgramDlgEnableControls(dlg, *(int*)((nint)dlg + 148), *(int*)((nint)dlg + 152));
    }

    internal static unsafe void nob(CPrintMeetProgramDlg* dlg)
    {
        CWndUpdateData((CWnd*)dlg, 1);
        PrintMeetProgramDlgEnableControls(dlg, *(int*)((nint)dlg + 148), *(int*)((nint)dlg + 152));
    }

    internal static unsafe void noc(CPrintMeetProgramDlg* dlg)
    {
        CWndUpdateData((CWnd*)dlg, 1);
        PrintMeetProgramDlgEnableControls(dlg, *(int*)((nint)dlg + 148), *(int*)((nint)dlg + 152));
    }

    internal static unsafe void PrintMeetProgramDlgOnSelectAll(CPrintMeetProgramDlg* dlg)
    {
        // Selects (+444, +452) to (+440 - 1, +448 - 1), the same pattern shifted by the grid's
        // offset of +172.
        GridSetSelectedRange((CGridCtrl*)((nint)dlg + 172), *(int*)((nint)dlg + 444), *(int*)((nint)dlg + 452), *(int*)((nint)dlg + 440) - 1, *(int*)((nint)dlg + 448) - 1, 1, 1);
    }

    internal static unsafe void PrintMeetProgramDlgOnSelectNone(CPrintMeetProgramDlg* dlg)
    {
        GridSetSelectedRange((CGridCtrl*)((nint)dlg + 172), -1, -1, -1, -1, 1, 1);
    }

    internal static unsafe CRuntimeClass* GetPrintMultiResultsDlgBaseClass()
    {
        // This dialog derives from the plain dialog class, not from a property page.
        return DialogClass();
    }

    internal static unsafe void PrintMultiResultsDlgDoDataExchange(CPrintMultiResultsDlg* dlg, CDataExchange* pDX)
    {
        // The only control bound is 1452, at +148.
        DDX_Control(pDX, 1452, (CWnd*)((nint)dlg + 148));
    }

    internal static unsafe AFX_MSGMAP* GetPrintMultiResultsDlgMessageMap(CPrintMultiResultsDlg* dlg)
    {
        return GetPrintMultiResultsDlgThisMessageMap();
    }
}
