// Stands in for the game server's pages: each reply is computed from the posted form and the accounts held in memory.
using System;
using System.Collections.Generic;
using System.Linq;

class Account
{
	public string MemberNo, Udid, Nick, Password = "", Email = "";
	public int Cash = Pages.START_CASH, Coin, Gems = Pages.START_GEMS;		// the client shows cash + coin as its cash
	public HashSet<int> Owned = new HashSet<int>();							// songs whose shop item was bought
	public Dictionary<string, int> Best = new Dictionary<string, int>();	// "music/level/key" -> best score
}

class Pages
{
	public const int START_CASH = 3000, START_GEMS = 1000;
	// Codes the client tells apart; REFUSED stands for any other refusal.
	const int REFUSED = 1, NOT_ENOUGH_GEMS = 5018, NOT_ENOUGH_CASH = 5019, ITEM_NEEDED = 5020,
		NICK_TAKEN = 5503, EMAIL_TAKEN = 2132, EMAIL_UNKNOWN = 2832, NO_DEVICE_MEMBER = 2004;
	static readonly int[] CREDIT_PRICE = { 1000, 3000, 5000, 10000 };	// cash items 1001..1004 (GameDefine.Init)
	const int GEMS_PER_CASH = 10;										// GameDefine.Init: 1000 cash -> 10000 gems
	const int SCORE_PER_GEM = 100;

	readonly Catalogue m_catalogue;
	readonly Dictionary<string, Account> m_accounts = new Dictionary<string, Account>();
	readonly Dictionary<string, KeyValuePair<string, int>> m_recharges = new Dictionary<string, KeyValuePair<string, int>>();	// TID -> member, price
	readonly object m_lock = new object();
	int m_serial;
	Dictionary<string, string> m_form;

	public Pages(Catalogue catalogue)
	{
		m_catalogue = catalogue;
	}

	/// <summary>
	/// The reply to a page, or null for a path that is no page. The pages share one prefix ("/PREFIX_check_play.jsp"):
	/// the reply's marker (GameDefine.WEB_SUCCESS) is that prefix upper-cased with "_WEB", and [1] is the page upper-cased.
	/// </summary>
	public string Answer(string path, Dictionary<string, string> form)
	{
		string page = path.Substring(path.LastIndexOf('/') + 1);
		int cut = page.IndexOf('_');
		if (!page.EndsWith(".jsp") || cut < 0)
			return null;
		page = page.Substring(0, page.Length - 4);
		lock (m_lock)
		{
			m_form = form;
			List<string> f = Page(page.Substring(cut + 1));
			if (f == null)
				return null;
			return page.Substring(0, cut).ToUpperInvariant() + "_WEB||" + page.ToUpperInvariant() + "||" + string.Join("||", f);
		}
	}

	List<string> Page(string page)
	{
		switch (page)
		{
		case "music_list": return m_catalogue.MusicList();	// Patcher.GetInfo
		case "check_device": return L(Me() != null ? -1 : 0, "");	// PAGE_CHECK_DEVICE
		case "user_login": return LogIn(Me() ?? Find(a => a.Email.Length > 0 && a.Email == S("email") && a.Password == S("pwd")));	// PAGE_USER_LOG_IN
		case "user_login4non": return LogIn(Me() ?? Find(a => a.Nick == S("id")));	// PAGE_USER_QUICK_LOG_IN
		case "user_join": return Join();	// PAGE_USER_JOIN
		case "user_join4non": return QuickJoin();	// PAGE_USER_QUICK_JOIN
		case "user_movetomomo": return Transfer();	// PAGE_USER_TRANSFER
		case "user_findpw": return FindPwd();	// PAGE_USER_FIND_PWD
		case "user_logout": return L(0);	// PAGE_USER_LOG_OUT
		case "item_list": return ItemList();	// PAGE_ITEM_LIST
		case "purchase_list": return MyItemList();	// PAGE_MY_ITEM_LIST
		case "check_play": return CheckPlay();	// PAGE_CHECK_PLAY
		case "user_purchase": return BuyItem();	// PAGE_BUY_ITEM
		case "convert_cashtogem": return CashToGem();	// PAGE_SHOP_CASH_TO_GEM
		case "paycash_request": return PrepareRecharge();	// PAGE_PREPARE_BUY_CASH
		case "paycash_call_am": return Recharge();	// PAGE_BUY_CASH
		case "scoregem_insert": return GameResult();	// PAGE_USER_REGIST_GAME_RESULT
		case "ranking_list": return Ranking();	// PAGE_MUSIC_RANKING
		case "user_change_pwd": return ChangePwd();	// PAGE_USER_CHANGE_PWD
		case "user_change_join": return ChangeJoin();	// PAGE_USER_CHANGE_JOIN
		case "user_getDeviceMemberList": return DeviceMembers();	// PAGE_USER_GET_DEVICE_MEMBER_LIST
		}
		return null;
	}

	string S(string name)
	{
		string v;
		return m_form.TryGetValue(name, out v) ? v.Trim() : "";
	}

	int I(string name)
	{
		int v;
		return int.TryParse(S(name), out v) ? v : 0;
	}

	static List<string> L(params object[] v)
	{
		return v.Select(x => Convert.ToString(x)).ToList();
	}

	/// <summary>A refusal: [2] -1 and the code at reply index codeAt, the fields between left empty.</summary>
	static List<string> Fail(int codeAt, int code)
	{
		List<string> f = L(-1);
		while (f.Count < codeAt - 2)
			f.Add("");
		f.Add(code.ToString());
		return f;
	}

	Account Me()
	{
		Account a;
		return m_accounts.TryGetValue(S("memberNo"), out a) ? a : null;
	}

	Account Find(Func<Account, bool> match)
	{
		return m_accounts.Values.FirstOrDefault(match);
	}

	/// <summary>Whether another account, or an old one not moved yet, holds the nickname (any case) or the e-mail (a null one is not asked).</summary>
	bool Taken(Account self, string nick, string email)
	{
		Func<string, string, bool> holds = (n, e) => string.Equals(n, nick, StringComparison.OrdinalIgnoreCase) || email != null && e == email;
		return m_accounts.Values.Any(a => a != self && holds(a.Nick, a.Email)) || m_catalogue.OldAccounts.Any(o => !o.Moved && holds(o.Nick, o.Email));
	}

	Account Create(string nick, string email = "", string pwd = "")
	{
		Account a = new Account { MemberNo = S("memberNo"), Udid = S("udid"), Nick = nick, Email = email, Password = pwd };
		m_accounts[a.MemberNo] = a;
		return a;
	}

	/// <summary>Cash first, then coin; false (nothing taken) when both together fall short.</summary>
	static bool Spend(Account a, int amount)
	{
		if (a.Cash + a.Coin < amount)
			return false;
		int fromCash = Math.Min(a.Cash, amount);
		a.Cash -= fromCash;
		a.Coin -= amount - fromCash;
		return true;
	}

	// login: [2] 0, [3] nickname, [4] cash, [5] coin, [6] gems; refused: [2] -1, [8] code
	static List<string> LogIn(Account a)
	{
		return a == null ? Fail(8, REFUSED) : L(0, a.Nick, a.Cash, a.Coin, a.Gems);
	}

	// join (create the nickname): [2] 0, [3] 0; refused: [2] -1, [3] code (5503 nickname taken)
	List<string> Join()
	{
		string nick = S("nick");
		if (Me() != null || nick.Length == 0)
			return Fail(3, REFUSED);
		if (Taken(null, nick, null))
			return Fail(3, NICK_TAKEN);
		Create(nick, S("email"), S("pwd"));
		return L(0, 0);
	}

	// quick join: [2] 0, [3] the guest nickname the quick login then sends as id, [4] (IntroMgr wants five fields)
	List<string> QuickJoin()
	{
		Account a = Me();
		if (a == null)
		{
			string nick;
			do
				nick = "Guest" + (++m_serial);
			while (Taken(null, nick, null));
			a = Create(nick);
		}
		return L(0, a.Nick, "");
	}

	// transfer of an old account: [2] "true"; refused: [2] -1 (HSPIntroMgr tests "true", IntroMgr reads an int: "true" reads 0 there)
	List<string> Transfer()
	{
		OldAccount old = m_catalogue.OldAccounts.FirstOrDefault(o => !o.Moved && (o.Id == S("id") || o.Email == S("email")) && o.Password == S("pwd"));
		if (old == null || Me() != null)
			return L(-1);
		old.Moved = true;
		Create(old.Nick, old.Email, old.Password);
		return L("true");
	}

	// find password: [2] 0 (mailed); refused: [2] -1, [3] 2832 (no account with that e-mail)
	List<string> FindPwd()
	{
		string email = S("email");
		bool known = email.Length > 0 && (m_catalogue.OldAccounts.Any(o => o.Email == email) || m_accounts.Values.Any(a => a.Email == email));
		return known ? L(0) : Fail(3, EMAIL_UNKNOWN);
	}

	// shop items: [2] count, [3..] item each
	List<string> ItemList()
	{
		return Counted(m_catalogue.Songs.Where(s => s.ItemMethod != 0).Select(m_catalogue.ItemEntry));
	}

	// owned items: [2] count, [3..] "itemID##musicID"
	List<string> MyItemList()
	{
		Account a = Me();
		return Counted(m_catalogue.Songs.Where(s => a != null && a.Owned.Contains(s.Id)).Select(s => s.ItemId + "##" + s.Id));
	}

	/// <summary>A list reply: [2] count, [3..] the entries.</summary>
	static List<string> Counted(IEnumerable<string> entries)
	{
		List<string> f = L(0);
		f.AddRange(entries);
		f[0] = (f.Count - 1).ToString();
		return f;
	}

	// check play: [2] "true", [3] game id; refused: [2] "false", [4] code (5018 gems, 5019 cash, 5020 item needed)
	List<string> CheckPlay()
	{
		Account a = Me();
		Song s = m_catalogue.FindSong(I("musicID"));
		int level = I("level");
		if (a == null || s == null || level < 0 || level > 2)
			return L("false", "", REFUSED);
		int method = s.PayMethod[level], price = s.Price[level];
		if (method > 10 && !a.Owned.Contains(s.Id))
			return L("false", "", ITEM_NEEDED);
		if (method == 1 && a.Gems < price)
			return L("false", "", NOT_ENOUGH_GEMS);
		if (method == 1)
			a.Gems -= price;
		if (method == 2 && !Spend(a, price))
			return L("false", "", NOT_ENOUGH_CASH);
		return L("true", a.Nick + "_" + (++m_serial));
	}

	// buy a song's item: [2] 0, [3] cash, [4] coin, [5] gems; refused: [2] -1, [7] code (5018 gems, 5019 cash)
	List<string> BuyItem()
	{
		Account a = Me();
		Song s = m_catalogue.Songs.FirstOrDefault(x => x.ItemMethod != 0 && (x.ItemId == S("itemID") || x.Id == I("musicID")));
		if (a == null || s == null || a.Owned.Contains(s.Id))
			return Fail(7, REFUSED);
		if (s.ItemMethod == 1)
		{
			if (a.Gems < s.ItemPrice)
				return Fail(7, NOT_ENOUGH_GEMS);
			a.Gems -= s.ItemPrice;
		}
		else if (!Spend(a, s.ItemPrice))
			return Fail(7, NOT_ENOUGH_CASH);
		a.Owned.Add(s.Id);
		return L(0, a.Cash, a.Coin, a.Gems);
	}

	// cash to gems: [2] 0, [3] cash, [4] coin, [5] gems; refused: [2] -1, [6] code (5019 cash)
	List<string> CashToGem()
	{
		Account a = Me();
		int cash = I("cash");
		if (a == null || cash <= 0 || I("gem") != cash * GEMS_PER_CASH)
			return Fail(6, REFUSED);
		if (!Spend(a, cash))
			return Fail(6, NOT_ENOUGH_CASH);
		a.Gems += cash * GEMS_PER_CASH;
		return L(0, a.Cash, a.Coin, a.Gems);
	}

	// prepare recharge: [2] TID, [3] PID (the store's product)
	List<string> PrepareRecharge()
	{
		int i = I("itemID") - 1001;
		if (Me() == null || i < 0 || i >= CREDIT_PRICE.Length)
			return L("", "");
		string tid = "T" + (++m_serial);
		m_recharges[tid] = new KeyValuePair<string, int>(S("memberNo"), CREDIT_PRICE[i]);
		return L(tid, "credits_" + CREDIT_PRICE[i]);
	}

	// recharge: credits added only when the client reports the store's success; [2] 0, [3] cash, [4] coin; refused: [2] -1, [6] code
	List<string> Recharge()
	{
		KeyValuePair<string, int> r;
		bool paid = S("result") == "1";
		bool known = m_recharges.TryGetValue(S("tid"), out r) && r.Key == S("memberNo");
		if (known)
			m_recharges.Remove(S("tid"));
		Account a = Me();
		if (!known || !paid || a == null)
			return Fail(6, REFUSED);
		a.Cash += r.Value;
		return L(0, a.Cash, a.Coin);
	}

	// game result: [2] 0, [3] gems won, [4] event gems, [5] the player's place on the chart, [6] the top player "1##nickname##score"
	List<string> GameResult()
	{
		Account a = Me();
		if (a == null)
			return Fail(3, REFUSED);
		string chart = Chart();
		int score = Math.Max(0, I("score")), best;
		if (!a.Best.TryGetValue(chart, out best) || score > best)
			a.Best[chart] = score;
		int gems = score / SCORE_PER_GEM;
		a.Gems += gems;
		List<Account> ranking = Ranked(chart);
		return L(0, gems, 0, ranking.IndexOf(a) + 1, Place(ranking, 0, chart));
	}

	// ranking: [2] count, [3..] "place##nickname##score"
	List<string> Ranking()
	{
		string chart = Chart();
		List<Account> ranking = Ranked(chart);
		int count = Math.Min(Math.Max(I("count"), 0), ranking.Count);
		return Counted(Enumerable.Range(0, count).Select(i => Place(ranking, i, chart)));
	}

	string Chart()
	{
		return I("musicID") + "/" + I("level") + "/" + I("key");
	}

	List<Account> Ranked(string chart)
	{
		return m_accounts.Values.Where(a => a.Best.ContainsKey(chart)).OrderByDescending(a => a.Best[chart]).ThenBy(a => a.Nick).ToList();
	}

	static string Place(List<Account> ranking, int i, string chart)
	{
		return (i + 1) + "##" + ranking[i].Nick + "##" + ranking[i].Best[chart];
	}

	// change password: [2] 0; refused: [2] -1, [3] code, [4] message the client shows
	List<string> ChangePwd()
	{
		Account a = Me();
		if (a == null || a.Password != S("oldPwd") || S("pwd").Length == 0)
			return L(-1, REFUSED, "wrong password");
		a.Password = S("pwd");
		return L(0);
	}

	// change join (quick -> member): [2] 0, or the code itself: 2132 e-mail taken, 5503 nickname taken
	List<string> ChangeJoin()
	{
		Account a = Me() ?? Find(x => x.Nick == S("oldNick"));
		string email = S("email"), nick = S("nick");
		if (a == null || email.Length == 0 || nick.Length == 0 || S("pwd").Length == 0)
			return L(REFUSED);
		if (Taken(a, null, email))
			return L(EMAIL_TAKEN);
		if (Taken(a, nick, null))
			return L(NICK_TAKEN);
		a.Nick = nick;
		a.Email = email;
		a.Password = S("pwd");
		return L(0);
	}

	// accounts of this device: [2] "true", [3] count, [4] "nick:0^nick:0"; none: [2] "false", [5] 2004
	List<string> DeviceMembers()
	{
		List<Account> list = m_accounts.Values.Where(a => a.Udid == S("udid")).ToList();
		if (list.Count == 0)
			return L("false", "", "", NO_DEVICE_MEMBER);
		return L("true", list.Count, string.Join("^", list.Select(a => a.Nick + ":0")));
	}
}
