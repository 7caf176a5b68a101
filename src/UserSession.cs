using MonS3API;
using MoneyS3;
using System;
using System.Collections.Generic;

/// <summary>
/// Třída pro převedení přístupových oprávnění z M4 užvateleů do M3 strtuktury
/// </summary>
internal sealed class UserSession
{
    #region ......... Fieldd .........
    //Aktuální M4 nebo M5 uživatek
    private MonS3APIDataProgram dataProgram;
    private string profileLabel;
    //Seznam přístupových práv 
    private Dictionary<string, string> userRights;
    //Konfigurace uživatele
    private string configName;
    //Jméno uživatele
    private string userName;
    //ID uživatele
    private int userId;
    //Poznámka uživatele
    private string note;
    //Oprávnění do interního obchodu
    private S3AccessRightsStatus accessRight01;
    //Oprávnění do registru pohledávek
    private S3AccessRightsStatus accessRight02;
    //Oprávnění ke knize obhradní
    private S3AccessRightsStatus accessRight03;
    //Oprávnění k výpis obchodu
    private S3AccessRightsStatus accessRight04;
    //Oprávnění ke změne typu platby při platbě
    private bool flag01;
    /// <summary>
    /// Unlike the other flags, this one defaults to true when the rights list is not empty but
    /// lacks PR_XX_PLATBA_CELKEM.
    /// </summary>
    private bool flag02;
    //Oprávnění k tisku tržby
    private bool flag03;
    //Oprávnění k odložení účtenky
    private S3AccessRightsStatus accessRight05;
    //Oprávnění k zvolení ceny v pokladně
    private bool flag04;
    //Oprávnění k ovlivňovaní zůstatku na hotovosti
    private S3AccessRightsStatus accessRight06;
    //Oprávnění k tisku hlášení
    private S3AccessRightsStatus accessRight07;
    //Oprávnění k zobrazení Tržeb v pokladně
    private S3AccessRightsStatus accessRight08;
    //Oprávnění k zobrazení Poledávek v pokladně
    private S3AccessRightsStatus accessRight09;
    //Oprávnění k Příjmovým pokladnám
    private S3AccessRightsStatus accessRight10;
    //Oprávnění k Výdejovým pokladnám
    private S3AccessRightsStatus accessRight11;
    //Oprávnění k Cenikům
    private S3AccessRightsStatus accessRight12;
    //Oprávnění k Typům skupinovaných výkazů
    private S3AccessRightsStatus accessRight13;
    //Oprávnění k Typům výkazů
    private S3AccessRightsStatus accessRight14;
    //Oprávnění k Univerzání zucteňkovací metodě
    private S3AccessRightsStatus accessRight15;
    //Oprávnění k Změně M4 uživatele
    private S3AccessRightsStatus accessRight16;
    //Oprávnění k Odlžení Pohledávek
    private S3AccessRightsStatus accessRight17;
    //Oprávnění k Odlžení Závazků
    private S3AccessRightsStatus accessRight18;
    //Oprávnění k Výdejkám
    private S3AccessRightsStatus accessRight19;
    //Oprávnění k Zamknutí Pokladny
    private S3AccessRightsStatus accessRight20;
    //Oprávnění k Rezervačnímu systému
    private S3AccessRightsStatus accessRight21;
    //Oprávnění k Pohyblivým cenám
    private S3AccessRightsStatus accessRight22;
    //Oprávnění k BackOffice
    private S3AccessRightsStatus accessRight23;
    //Oprávnění k redukování přijatých plateb
    private S3AccessRightsStatus accessRight24;
    //Oprávnění k Pokladně
    private S3AccessRightsStatus accessRight25;
    //Oprávnění k Mini BackOffice
    private S3AccessRightsStatus accessRight26;
    //Oprávnění k Vraceným platbám
    private S3AccessRightsStatus accessRight27;
    //Oprávnění k Předtisku
    private S3AccessRightsStatus accessRight28;
    //Oprávnění ke Skladům
    private S3AccessRightsStatus accessRight29;
    //Oprávnění k Inventarizační sadě
    private S3AccessRightsStatus accessRight30;
    //Oprávnění k Zákazníkům
    private S3AccessRightsStatus accessRight31;
    //Oprávnění k Dodavatelům
    private S3AccessRightsStatus accessRight32;
    //Oprávnění k Výběru distribučního/PROFIT centra
    private S3AccessRightsStatus accessRight33;
    //Oprávnění k Maloobchodním tiskům
    private S3AccessRightsStatus accessRight34;
    //Oprávnění k Skupinám produktů
    private S3AccessRightsStatus accessRight35;
    //Oprávnění k Zásbům
    private S3AccessRightsStatus accessRight36;
    //Oprávnění k Nákupním cenám
    private S3AccessRightsStatus accessRight37;
    //Oprávnění k Tiskárnám
    private S3AccessRightsStatus accessRight38;

    #endregion

    #region ......... Constructor .........
    /// <summary>
    /// Konstruktor
    /// </summary>
    public UserSession(MonS3APIDataProgram dataProgram)
    {
        // Only stores the data program. The rights stay unloaded until LoadUserRights runs, and
        // the Resolve and Lookup methods need them loaded first.
        SetDataProgram(dataProgram);
    } 

    #endregion

    #region ......... Properties .........

    /// <summary>
    /// Aktuální M4 uživatel
    /// </summary>
    public MonS3APIDataProgram DataProgram()
    {
        return this.dataProgram;
    }
    /// <summary>
    /// Aktuální M4 uživatel
    /// </summary>
    private void SetDataProgram(MonS3APIDataProgram value)
    {
        this.dataProgram = value;
    }
    public string ProfileLabel()
    {
        return this.profileLabel;
    }
    /// <summary>
    /// Seznan práv
    /// </summary>
    public Dictionary<string, string> UserRights()
    {
        // Returns the live dictionary, not a copy, so callers that change it also change later
        // Resolve results. It is null until LoadUserRights has run.
        return this.userRights;
    }
    /// <summary>
    /// Seznan práv
    /// </summary>
    private void SetUserRights(Dictionary<string, string> value)
    {
        this.userRights = value;
    }
    /// <summary>
    /// Konfigace uživatele
    /// </summary>
    public string ConfigName()
    {
        return this.configName;
    }
    /// <summary>
    /// Konfigace uživatele
    /// </summary>
    private void SetConfigName(string value)
    {
        this.configName = value;
    }
    /// <summary>
    /// Jméno uživatele
    /// </summary>
    public string UserName()
    {
        return this.userName;
    }
    /// <summary>
    /// Jméno uživatele
    /// </summary>
    private void SetUserName(string value)
    {
        this.userName = value;
    }
    /// <summary>
    /// ID užvatele
    /// </summary>
    public int UserId()
    {
        return this.userId;
    }
    /// <summary>
    /// ID užvatele
    /// </summary>
    private void SetUserId(int value)
    {
        this.userId = value;
    }
    /// <summary>
    /// Poznámka uživatele
    /// </summary>
    public string Note()
    {
        return this.note;
    }
    /// <summary>
    /// Poznámka uživatele
    /// </summary>
    private void SetNote(string value)
    {
        this.note = value;
    }
    /// <summary>
    /// Oprávnění do interního obchodu
    /// </summary>
    public S3AccessRightsStatus AccessRight01()
    {
        return this.accessRight01;
    }
    /// <summary>
    /// Oprávnění do interního obchodu
    /// </summary>
    private void SetAccessRight01(S3AccessRightsStatus value)
    {
        this.accessRight01 = value;
    }
    /// <summary>
    /// Oprávnění do registru pohledávek
    /// </summary>
    public S3AccessRightsStatus AccessRight02()
    {
        return this.accessRight02;
    }
    /// <summary>
    /// Oprávnění do registru pohledávek
    /// </summary>
    private void SetAccessRight02(S3AccessRightsStatus value)
    {
        this.accessRight02 = value;
    }
    /// <summary>
    /// Oprávnění ke knize obhradní
    /// </summary>
    public S3AccessRightsStatus AccessRight03()
    {
        return this.accessRight03;
    }
    /// <summary>
    /// Oprávnění ke knize obhradní
    /// </summary>
    private void SetAccessRight03(S3AccessRightsStatus value)
    {
        this.accessRight03 = value;
    }
    /// <summary>
    /// Oprávnění k výpis obchodu.
    /// </summary>
    public S3AccessRightsStatus AccessRight04()
    {
        return this.accessRight04;
    }
    /// <summary>
    /// Oprávnění k výpis obchodu.
    /// </summary>
    private void SetAccessRight04(S3AccessRightsStatus value)
    {
        this.accessRight04 = value;
    }
    /// <summary>
    /// Oprávnění ke změne typu platby při platbě
    /// </summary>
    public bool Flag01()
    {
        return this.flag01;
    }
    /// <summary>
    /// Oprávnění ke změne typu platby při platbě
    /// </summary>
    private void SetFlag01(bool value)
    {
        this.flag01 = value;
    }
    /// <summary>
    /// Oprávnění NLS
    /// </summary>
    public bool Flag02()
    {
        return this.flag02;
    }
    /// <summary>
    /// Oprávnění NLS
    /// </summary>
    private void SetFlag02(bool value)
    {
        this.flag02 = value;
    }
    /// <summary>
    /// Oprávnění k tisku tržby
    /// </summary>
    public bool Flag03()
    {
        return this.flag03;
    }
    /// <summary>
    /// Oprávnění k tisku tržby
    /// </summary>
    private void SetFlag03(bool value)
    {
        this.flag03 = value;
    }
    /// <summary>
    /// Oprávnění k odložení účtenky
    /// </summary>
    public S3AccessRightsStatus AccessRight05()
    {
        return this.accessRight05;
    }
    /// <summary>
    /// Oprávnění k odložení účtenky
    /// </summary>
    private void SetAccessRight05(S3AccessRightsStatus value)
    {
        this.accessRight05 = value;
    }
    /// <summary>
    /// Oprávnění k zvolení ceny v pokladně
    /// </summary>
    public bool Flag04()
    {
        return this.flag04;
    }
    /// <summary>
    /// Oprávnění k zvolení ceny v pokladně
    /// </summary>
    private void SetFlag04(bool value)
    {
        this.flag04 = value;
    }
    /// <summary>
    /// Oprávnění k ovlivňovaní zůstatku na hotovosti
    /// </summary>
    public S3AccessRightsStatus AccessRight06()
    {
        return this.accessRight06;
    }
    /// <summary>
    /// Oprávnění k ovlivňovaní zůstatku na hotovosti
    /// </summary>
    private void SetAccessRight06(S3AccessRightsStatus value)
    {
        this.accessRight06 = value;
    }
    /// <summary>
    /// Omprávnění k Tisku hlášení
    /// </summary>
    public S3AccessRightsStatus AccessRight07()
    {
        return this.accessRight07;
    }
    /// <summary>
    /// Omprávnění k Tisku hlášení
    /// </summary>
    private void SetAccessRight07(S3AccessRightsStatus value)
    {
        this.accessRight07 = value;
    }
    /// <summary>
    /// Oprávnění zobrazení Tržeb v pokldně
    /// </summary>
    public S3AccessRightsStatus AccessRight08()
    {
        return this.accessRight08;
    }
    /// <summary>
    /// Oprávnění zobrazení Tržeb v pokldně
    /// </summary>
    private void SetAccessRight08(S3AccessRightsStatus value)
    {
        this.accessRight08 = value;
    }
    /// <summary>
    /// Oprávnění zobrazení Pohledávek v pokldně
    /// </summary>
    public S3AccessRightsStatus AccessRight09()
    {
        return this.accessRight09;
    }
    /// <summary>
    /// Oprávnění zobrazení Pohledávek v pokldně
    /// </summary>
    private void SetAccessRight09(S3AccessRightsStatus value)
    {
        this.accessRight09 = value;
    }
    /// <summary>
    /// Přístupové oprávnění k Příjmovým pokladnám
    /// </summary>
    public S3AccessRightsStatus AccessRight10()
    {
        return this.accessRight10;
    }
    /// <summary>
    /// Přístupové oprávnění k Příjmovým pokladnám
    /// </summary>
    private void SetAccessRight10(S3AccessRightsStatus value)
    {
        this.accessRight10 = value;
    }
    /// <summary>
    /// Přístupové oprávnění k Výdejovým pokladnám
    /// </summary>
    public S3AccessRightsStatus AccessRight11()
    {
        return this.accessRight11;
    }
    /// <summary>
    /// Přístupové oprávnění k Výdejovým pokladnám
    /// </summary>
    private void SetAccessRight11(S3AccessRightsStatus value)
    {
        this.accessRight11 = value;
    }
    /// <summary>
    /// Přístupové oprávnění k Cenikům
    /// </summary>
    public S3AccessRightsStatus AccessRight12()
    {
        return this.accessRight12;
    }
    /// <summary>
    /// Přístupové oprávnění k Cenikům
    /// </summary>
    private void SetAccessRight12(S3AccessRightsStatus value)
    {
        this.accessRight12 = value;
    }
    /// <summary>
    /// Přístupové oprávnění k Typům skupinovaných výkazů
    /// </summary>
    public S3AccessRightsStatus AccessRight13()
    {
        return this.accessRight13;
    }
    /// <summary>
    /// Přístupové oprávnění k Typům skupinovaných výkazů
    /// </summary>
    private void SetAccessRight13(S3AccessRightsStatus value)
    {
        this.accessRight13 = value;
    }
    /// <summary>
    /// Přístupové oprávnění k Typům výkazů
    /// </summary>
    public S3AccessRightsStatus AccessRight14()
    {
        return this.accessRight14;
    }
    /// <summary>
    /// Přístupové oprávnění k Typům výkazů
    /// </summary>
    private void SetAccessRight14(S3AccessRightsStatus value)
    {
        this.accessRight14 = value;
    }
    /// <summary>
    /// Přístupové oprávnění k Univerzání zucteňkovací metodě
    /// </summary>
    public S3AccessRightsStatus AccessRight15()
    {
        return this.accessRight15;
    }
    /// <summary>
    /// Přístupové oprávnění k Univerzání zucteňkovací metodě
    /// </summary>
    private void SetAccessRight15(S3AccessRightsStatus value)
    {
        this.accessRight15 = value;
    }
    /// <summary>
    /// Přístupové oprávnění k Změně M4 uživatele
    /// </summary>
    public S3AccessRightsStatus AccessRight16()
    {
        return this.accessRight16;
    }
    /// <summary>
    /// Přístupové oprávnění k Změně M4 uživatele
    /// </summary>
    private void SetAccessRight16(S3AccessRightsStatus value)
    {
        this.accessRight16 = value;
    }
    /// <summary>
    /// Přístupové oprávnění k Odlžení Pohledávek
    /// </summary>
    public S3AccessRightsStatus AccessRight17()
    {
        return this.accessRight17;
    }
    /// <summary>
    /// Přístupové oprávnění k Odlžení Pohledávek
    /// </summary>
    private void SetAccessRight17(S3AccessRightsStatus value)
    {
        this.accessRight17 = value;
    }
    /// <summary>
    /// Přístupové oprávnění k Odlžení Závazků
    /// </summary>
    public S3AccessRightsStatus AccessRight18()
    {
        return this.accessRight18;
    }
    /// <summary>
    /// Přístupové oprávnění k Odlžení Závazků
    /// </summary>
    private void SetAccessRight18(S3AccessRightsStatus value)
    {
        this.accessRight18 = value;
    }
    /// <summary>
    /// Přístupové oprávnění k Výdejkám
    /// </summary>
    public S3AccessRightsStatus AccessRight19()
    {
        return this.accessRight19;
    }
    /// <summary>
    /// Přístupové oprávnění k Výdejkám
    /// </summary>
    private void SetAccessRight19(S3AccessRightsStatus value)
    {
        this.accessRight19 = value;
    }
    /// <summary>
    /// Přístupové oprávnění k Zamknutí Pokladny
    /// </summary>
    public S3AccessRightsStatus AccessRight20()
    {
        return this.accessRight20;
    }
    /// <summary>
    /// Přístupové oprávnění k Zamknutí Pokladny
    /// </summary>
    private void SetAccessRight20(S3AccessRightsStatus value)
    {
        this.accessRight20 = value;
    }
    /// <summary>
    /// Přístupové oprávnění k Rezervačnímu systému
    /// </summary>
    public S3AccessRightsStatus AccessRight21()
    {
        return this.accessRight21;
    }
    /// <summary>
    /// Přístupové oprávnění k Rezervačnímu systému
    /// </summary>
    private void SetAccessRight21(S3AccessRightsStatus value)
    {
        this.accessRight21 = value;
    }
    /// <summary>
    /// Přístupové oprávnění k Pohyblivým cenám
    /// </summary>
    public S3AccessRightsStatus AccessRight22()
    {
        return this.accessRight22;
    }
    /// <summary>
    /// Přístupové oprávnění k Pohyblivým cenám
    /// </summary>
    private void SetAccessRight22(S3AccessRightsStatus value)
    {
        this.accessRight22 = value;
    }
    /// <summary>
    /// Přístupové oprávnění k BackOffice
    /// </summary>
    public S3AccessRightsStatus AccessRight23()
    {
        return this.accessRight23;
    }
    /// <summary>
    /// Přístupové oprávnění k BackOffice
    /// </summary>
    private void SetAccessRight23(S3AccessRightsStatus value)
    {
        this.accessRight23 = value;
    }
    /// <summary>
    /// Přístupové oprávnění k redukování přijatých plateb
    /// </summary>
    public S3AccessRightsStatus AccessRight24()
    {
        return this.accessRight24;
    }
    /// <summary>
    /// Přístupové oprávnění k redukování přijatých plateb
    /// </summary>
    private void SetAccessRight24(S3AccessRightsStatus value)
    {
        this.accessRight24 = value;
    }
    /// <summary>
    /// Přístupové oprávnění k Pokadně
    /// </summary>
    public S3AccessRightsStatus AccessRight25()
    {
        return this.accessRight25;
    }
    /// <summary>
    /// Přístupové oprávnění k Pokadně
    /// </summary>
    private void SetAccessRight25(S3AccessRightsStatus value)
    {
        this.accessRight25 = value;
    }
    /// <summary>
    /// Přístupové oprávnění k MiniBackOffice
    /// </summary>
    public S3AccessRightsStatus AccessRight26()
    {
        return this.accessRight26;
    }
    /// <summary>
    /// Přístupové oprávnění k MiniBackOffice
    /// </summary>
    private void SetAccessRight26(S3AccessRightsStatus value)
    {
        this.accessRight26 = value;
    }
    /// <summary>
    /// Přístupové oprávnění k Vraceným platbám
    /// </summary>
    public S3AccessRightsStatus AccessRight27()
    {
        return this.accessRight27;
    }
    /// <summary>
    /// Přístupové oprávnění k Vraceným platbám
    /// </summary>
    private void SetAccessRight27(S3AccessRightsStatus value)
    {
        this.accessRight27 = value;
    }
    /// <summary>
    /// Přístupové oprávnění k Předtisku
    /// </summary>
    public S3AccessRightsStatus AccessRight28()
    {
        return this.accessRight28;
    }
    /// <summary>
    /// Přístupové oprávnění k Předtisku
    /// </summary>
    private void SetAccessRight28(S3AccessRightsStatus value)
    {
        this.accessRight28 = value;
    }
    /// <summary>
    /// Přístupové oprávnění ke Skladům
    /// </summary>
    public S3AccessRightsStatus AccessRight29()
    {
        return this.accessRight29;
    }
    /// <summary>
    /// Přístupové oprávnění ke Skladům
    /// </summary>
    private void SetAccessRight29(S3AccessRightsStatus value)
    {
        this.accessRight29 = value;
    }
    /// <summary>
    /// Přístupové oprávnění k Inventarizační sadě
    /// </summary>
    public S3AccessRightsStatus AccessRight30()
    {
        return this.accessRight30;
    }
    /// <summary>
    /// Přístupové oprávnění k Inventarizační sadě
    /// </summary>
    private void SetAccessRight30(S3AccessRightsStatus value)
    {
        this.accessRight30 = value;
    }
    /// <summary>
    /// Přístupové oprávnění k Zákazníkům
    /// </summary>
    public S3AccessRightsStatus AccessRight31()
    {
        return this.accessRight31;
    }
    /// <summary>
    /// Přístupové oprávnění k Zákazníkům
    /// </summary>
    private void SetAccessRight31(S3AccessRightsStatus value)
    {
        this.accessRight31 = value;
    }
    /// <summary>
    /// Přístupové oprávnění k Dodavatelům
    /// </summary>
    public S3AccessRightsStatus AccessRight32()
    {
        return this.accessRight32;
    }
    /// <summary>
    /// Přístupové oprávnění k Dodavatelům
    /// </summary>
    private void SetAccessRight32(S3AccessRightsStatus value)
    {
        this.accessRight32 = value;
    }
    /// <summary>
    /// Přístupové oprávnění k Výběru distribučního/PROFIT centra
    /// </summary>
    public S3AccessRightsStatus AccessRight33()
    {
        return this.accessRight33;
    }
    /// <summary>
    /// Přístupové oprávnění k Výběru distribučního/PROFIT centra
    /// </summary>
    private void SetAccessRight33(S3AccessRightsStatus value)
    {
        this.accessRight33 = value;
    }
    /// <summary>
    /// Přístupové oprávnění k Maloobchodním tiskům
    /// </summary>
    public S3AccessRightsStatus AccessRight34()
    {
        return this.accessRight34;
    }
    /// <summary>
    /// Přístupové oprávnění k Maloobchodním tiskům
    /// </summary>
    private void SetAccessRight34(S3AccessRightsStatus value)
    {
        this.accessRight34 = value;
    }
    /// <summary>
    /// Přístupové oprávnění k Skupinám produktů
    /// </summary>
    public S3AccessRightsStatus AccessRight35()
    {
        return this.accessRight35;
    }
    /// <summary>
    /// Přístupové oprávnění k Skupinám produktů
    /// </summary>
    private void SetAccessRight35(S3AccessRightsStatus value)
    {
        this.accessRight35 = value;
    }
    /// <summary>
    /// Přístupové oprávnění k Zásbům
    /// </summary>
    public S3AccessRightsStatus AccessRight36()
    {
        return this.accessRight36;
    }
    /// <summary>
    /// Přístupové oprávnění k Zásbům
    /// </summary>
    private void SetAccessRight36(S3AccessRightsStatus value)
    {
        this.accessRight36 = value;
    }
    /// <summary>
    /// Přístupové oprávnění k Nákupním cenám
    /// </summary>
    public S3AccessRightsStatus AccessRight37()
    {
        return this.accessRight37;
    }
    /// <summary>
    /// Přístupové oprávnění k Nákupním cenám
    /// </summary>
    private void SetAccessRight37(S3AccessRightsStatus value)
    {
        this.accessRight37 = value;
    }
    /// <summary>
    /// Přístupové oprávnění k Tiskárnám
    /// </summary>
    public S3AccessRightsStatus AccessRight38()
    {
        return this.accessRight38;
    }
    /// <summary>
    /// Přístupové oprávnění k Tiskárnám
    /// </summary>
    private void SetAccessRight38(S3AccessRightsStatus value)
    {
        this.accessRight38 = value;
    }

    #endregion

    #region ......... privareMethods .........
    /// <summary>
    /// Systémové metody k načtení M4 uživatelů a jejích práv
    /// </summary>
    public bool LoadUserRights()
    {
        // A new dictionary on every call, so calling LoadUserRights again drops rights from an
        // earlier load. An empty dictionary after loading means the user has no rights defined,
        // and every Resolve call then grants access.
        SetUserRights(new Dictionary<string, string>());
        //Načteme seznam přístupových práv M4 uživatele
        foreach (MonS3APIUserRight item in DataProgram().GetUserRights())
        {
            //Uložíme pouze jednou
            if (UserRights().ContainsKey(item.RightName.ToLower()))
            {
                continue;
            }
            // Keys are stored lowercased and every lookup lowercases its name, so right names
            // match regardless of letter case. When the interface returns the same name twice,
            // even in a different case, the first value wins and later ones are dropped.
            UserRights().Add(item.RightName.ToLower(), item.RightValue);
        }
        // The rights dictionary is filled before this point because every ResolveAccessRight and
        // ResolveFlag call below reads it, including its Count.
        SetConfigName(DataProgram().GetUserInfo().ConfigName);
        SetUserName(DataProgram().GetUserInfo().Jmeno);
        SetUserId(DataProgram().GetUserInfo().ID);
        SetNote(DataProgram().GetUserInfo().Poznamka);
        // Each ResolveAccessRight call gives FullAccess when the user has no rights at all, and
        // None when other rights exist but this name is missing.
        SetAccessRight01(ResolveAccessRight("PR_MA_REZERVACE_OPRAVA"));
        SetAccessRight02(ResolveAccessRight("PR_MA_REZERVACE_ZAKOUP"));
        SetAccessRight03(ResolveAccessRight("PR_UZIVATELE"));
        SetAccessRight04(ResolveAccessRight("PR_UZIVATELE_HESLO"));
        SetFlag01(ResolveFlag("PR_TISKMAL"));
        // The dictionary is checked directly here because ResolveFlag returns false for a missing
        // name when other rights exist. This one flag must default to true instead.
        if (!UserRights().ContainsKey("PR_XX_PLATBA_CELKEM".ToLower()))
        {
            //Pokud toto právo chybí tak pokládáme oprávnění za true
            SetFlag02(true);
        }
        else
        {
            // Reached only when the right is present, so the stored value decides: only "true" in
            // any letter case gives true.
            SetFlag02(ResolveFlag("PR_XX_PLATBA_CELKEM"));
        }
        SetFlag03(ResolveFlag("PR_MAL_TLACIT_UCTENKU"));
        SetAccessRight05(ResolveAccessRight("PR_MALOOBCHOD_ODLOZ"));
        SetFlag04(ResolveFlag("PR_XX_CENA_S_DPHCR"));
        SetAccessRight06(ResolveAccessRight("PR_POKLADNA_ZUST"));
        SetAccessRight07(ResolveAccessRight("PR_TISK_HLASENI"));
        SetAccessRight08(ResolveAccessRight("PR_POKLADNA_TRZ"));
        SetAccessRight29(ResolveAccessRight("PR_SKLADSKEKARTY"));
        SetAccessRight30(ResolveAccessRight("PR_INVENTURASADA"));
        SetAccessRight31(ResolveAccessRight("PR_ORGANIZACE"));
        SetAccessRight32(ResolveAccessRight("PR_DODAVATELE"));
        SetAccessRight09(ResolveAccessRight("PR_POKLADNA_POH"));
        SetAccessRight10(ResolveAccessRight("PR_POKLADNA_PRIJ"));
        SetAccessRight11(ResolveAccessRight("PR_POKLADNA_VYDEJ"));
        SetAccessRight12(ResolveAccessRight("PR_CENIK"));
        SetAccessRight13(ResolveAccessRight("PR_FORMENUTYPO"));
        SetAccessRight14(ResolveAccessRight("PR_FORMENUVYKAZ"));
        SetAccessRight15(ResolveAccessRight("PR_FORMENUFORMY"));
        SetAccessRight16(ResolveAccessRight("PR_M4_UZIVATEL"));
        // The name comes from StringLookup instead of a literal. ResolveAccessRight lowercases
        // it like the others.
        SetAccessRight17(ResolveAccessRight(StringLookup.Get(-2067584965)));
        SetAccessRight18(ResolveAccessRight("PR_FAKTURY"));
        SetAccessRight19(ResolveAccessRight("PR_VYDEJKY"));
        SetAccessRight20(ResolveAccessRight("PR_KNIHA"));
        SetAccessRight21(ResolveAccessRight("PR_REZERVACE"));
        SetAccessRight22(ResolveAccessRight("PR_VIP_UPRAV"));
        SetAccessRight23(ResolveAccessRight("PR_BACK"));
        SetAccessRight24(ResolveAccessRight("PR_REDUK"));
        SetAccessRight25(ResolveAccessRight("PR_TISK_TRZ"));
        SetAccessRight26(ResolveAccessRight("PR_MINIBACK"));
        SetAccessRight27(ResolveAccessRight("PR_VRACENE"));
        SetAccessRight28(ResolveAccessRight("PR_PREDTISK"));
        SetAccessRight33(ResolveAccessRight("PR_DISTCENTRUM"));
        SetAccessRight34(ResolveAccessRight("PR_MALTISKUVYBER"));
        SetAccessRight35(ResolveAccessRight("PR_SKUPSORTIM"));
        SetAccessRight36(ResolveAccessRight("PR_STORNO"));
        SetAccessRight37(ResolveAccessRight("PR_NAKUP_GRIDU"));
        SetAccessRight38(ResolveAccessRight("PR_TISKARNY"));
        // Always returns true. Failures from the data program are not caught here and reach the
        // caller as exceptions.
        return true;
    }

    /// <summary>
    /// Vrací oprávnění monysu
    /// </summary>
    public S3AccessRightsStatus ResolveAccessRight(string rightName)
    {
        // None is the result when rights exist but this name is not among them.
        S3AccessRightsStatus rs = S3AccessRightsStatus.None;
        // No rights at all means everything is allowed. An empty list grants FullAccess, not None.
        if (UserRights().Count == 0)
        {
            rs = S3AccessRightsStatus.FullAccess;
        }
        else if (UserRights().ContainsKey(rightName.ToLower()))
        {
            // The stored value is mapped by ConvertAccessRight: "1" gives FullAccess, "0" gives
            // ReadOnly, and anything else gives None.
            rs = ConvertAccessRight(UserRights()[rightName.ToLower()]);
        }
        return rs;
    }

    /// <summary>
    /// Vrací logické oprávnění
    /// </summary>
    public bool ResolveFlag(string rightName)
    {
        // False is the result when rights exist but this name is missing.
        bool rb = false;
        // Same rule as ResolveAccessRight: with no rights defined, every flag is true.
        if (UserRights().Count == 0)
        {
            rb = true;
        }
        else if (UserRights().ContainsKey(rightName.ToLower()))
        {
            // Only the text "true" in any case gives true, so a stored "1" or "yes" gives false.
            rb = ConvertFlag(UserRights()[rightName.ToLower()]);
        }
        return rb;
    }

    /// <summary>
    /// Vrací hodnotu přístupového práva
    /// </summary>
    public string LookupRightValue(string rightName)
    {
        // Returns the stored text unchanged, or an empty string when the name is missing. That
        // includes the case where no rights are defined at all.
        string rs = string.Empty;
        if (UserRights().ContainsKey(rightName.ToLower()))
        {
            rs = UserRights()[rightName.ToLower()];
        }
        return rs;
    }

    /// <summary>
    /// Metoda pro kontrolu universálního oprávnění
    /// </summary>
    public bool MatchesRightValue(string value)
    {
        bool rb = false;
        // The value is a pipe-separated list of allowed values, for example "A|BC".
        string rs = LookupRightValue("PR_MA_POVINI");
        // A missing or empty list allows every value. This also covers a user with no rights
        // defined, because LookupRightValue returns an empty string then.
        if (string.IsNullOrEmpty(rs))
        {
            rb = true;
            return rb;
        }
        // Both sides are wrapped in pipes so only a whole list item matches, and uppercased so the
        // match ignores case. Example: the list "A|BC" becomes "|A|BC|". The value "bc" becomes
        // "|BC|" and matches, while "B" becomes "|B|" and does not. The value must not be null.
        if (string.Format("|{0}|", rs).ToUpper().Contains(string.Format("|{0}|", value.ToUpper())))
        {
            rb = true;
            return rb;
        }
        return rb;
    }

    #endregion

    #region .........Private Blok ..........
    /// <summary>
    /// Metoda převedení monys oprávnění
    /// </summary>
    private S3AccessRightsStatus ConvertAccessRight(string value)
    {
        S3AccessRightsStatus rs = S3AccessRightsStatus.None;
        // This is an exact ordinal comparison, so "01", " 1" or "true" give None, not FullAccess.
        if (value == "1")
        {
            rs = S3AccessRightsStatus.FullAccess;
        }
        else if (value == "0")
        {
            // "0" means read-only, not no access. Only values other than "1" and "0" give None.
            rs = S3AccessRightsStatus.ReadOnly;
        }
        return rs;
    }

    /// <summary>
    /// Metoda pře redení logického oprávnění
    /// </summary>
    private bool ConvertFlag(string value)
    {
        bool rb = false;
        // The value must not be null. "True" and "TRUE" give true, while "1" gives false.
        if (value.ToLower() == "true")
        {
            rb = true;
        }
        return rb;
    }

    #endregion
}
