/*
 * Buffers analytics events in numbered "pockets" that persist in PlayerPrefs and are posted to a
 * server as form data. FAPocket holds one batch: a header dictionary stored as JSON under "PK_<n>"
 * and an event string under "PD_<n>", reloaded by its constructor and rewritten after every event.
 * MimeniaAnalytics is a single surviving MonoBehaviour that keeps a persisted pocket counter and
 * session counter and routes every Log call to a lazily created current pocket. It sends pockets
 * on session start, pause, end and player saves. A coroutine then polls pending requests; a reply
 * containing "OK" deletes the pocket's stored keys, while any other reply leaves the pocket for a
 * later send.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Mimenia.SDK;
using Mimenia.SDK.Config;
using SDK = Mimenia.SDK;

/// <summary>
/// One batch of events plus the header fields sent with it; its number keys both its PlayerPrefs
/// entries and the "PN" form field.
/// </summary>
public class FAPocket
{
	string pocket = string.Empty;
	Dictionary<string, string> header = new Dictionary<string, string>();

	public uint PocketNumber;
	public WWW www;

	/// <summary>
	/// True once the header JSON is in PlayerPrefs; Save writes the header only while this is
	/// false, so any header change must clear it first.
	/// </summary>
	bool saved = false;

	/// <summary>
	/// Restores a pocket only when its header key exists and parses as JSON; otherwise it starts
	/// with an empty header and empty events and stays unsaved.
	/// </summary>
	public FAPocket(uint pPocketNumber)
	{
		PocketNumber = pPocketNumber;

		if(PlayerPrefs.HasKey("PK_" + PocketNumber.ToString()))
		{
			string s = PlayerPrefs.GetString("PK_" + PocketNumber.ToString());
			if(string.IsNullOrEmpty(s)) return;

			JsonObject json = JsonObject.FromJson(s);
			if(json == null) return;

			header.Clear();
			foreach(var kv in json)
				header[kv.Key] = kv.Value.ToString();

			saved = true;

			if(PlayerPrefs.HasKey("PD_" + PocketNumber.ToString()))
				pocket = PlayerPrefs.GetString("PD_" + PocketNumber.ToString());
			else
				pocket = null;
		}
	}

	/// <summary>
	/// Writes the header only on the first save, then writes the event string every time and
	/// flushes PlayerPrefs to disk.
	/// </summary>
	void Save()
	{
		if(!saved)
		{
			JsonObject json = new JsonObject();
			foreach(var kv in header)
				json[kv.Key] = kv.Value;

			PlayerPrefs.SetString("PK_" + PocketNumber.ToString(), json.ToString());
		}

		PlayerPrefs.SetString("PD_" + PocketNumber.ToString(), pocket);
		PlayerPrefs.Save();

		saved = true;
	}

	/// <summary>
	/// Builds a fresh form on each read: fixed device and build fields first, then every header
	/// entry, then the plugin version. A header key equal to a fixed name is added as a second
	/// field rather than replacing it.
	/// </summary>
	public WWWForm form
	{
		get
		{
			WWWForm result = new WWWForm();

			result.AddField("BU", CurrentBundle.identifier);
			result.AddField("PL", BundleManager.platform.ToString());
			result.AddField("ID", SDK.Tools.NativeTools.IMEI);
			result.AddField("VR", CurrentBundle.version);
			result.AddField("RE", CurrentBundle.revision);
			result.AddField("LN", Language.CurrentLanguage.ToString());
			result.AddField("PK", pocket);
			result.AddField("PN", PocketNumber.ToString());

			foreach(var kv in header)
				result.AddField(kv.Key, kv.Value);

			result.AddField("AV", MimeniaAnalytics.PluginVersion.ToString());

			return result;
		}
	}

	/// <summary>
	/// Empty keys are dropped silently; empty values are logged as errors and dropped. For an
	/// already saved pocket the flag is cleared and Save rewrites the stored header; an unsaved
	/// pocket keeps the value in memory until its first event saves it.
	/// </summary>
	public void AddHeader(string pKey, string pVal)
	{
		if(string.IsNullOrEmpty(pKey)) return;

		if(string.IsNullOrEmpty(pVal))
		{
			Debug.LogError("Analytics: Empty value for header " + pKey);
			return;
		}

		header[pKey] = pVal;

		if(saved)
		{
			saved = false;
			Save();
		}
	}

	/// <summary>
	/// Example: tag 5 with "a" and "b" at Unix time 1000 appends ";1000@5@a/b"; with no values it
	/// appends ";1000@5", and a lone second value gives "@/b". Each event is saved at once.
	/// </summary>
	public void AddEvent(AnalyticsTag pTag, string pVal1 = "", string pVal2 = "")
	{
		string value = pVal1;
		if(!string.IsNullOrEmpty(pVal2)) value += '/' + pVal2;
		pocket += ';' + SDK.Tools.Clocks.UnixTime.ToString() + '@' + ((uint)pTag).ToString()  + (string.IsNullOrEmpty(value) ? string.Empty : '@' + value);

		Save();
	}

	/// <summary>
	/// Unregisters itself from the manager's list and deletes both stored keys; the object must not
	/// be used afterwards, since its header and events are gone.
	/// </summary>
	public void Destroy()
	{
		MimeniaAnalytics.RemovePocket(this);

		www = null;
		pocket = null;
		header = null;

		PlayerPrefs.DeleteKey("PK_" + PocketNumber.ToString());
		PlayerPrefs.DeleteKey("PD_" + PocketNumber.ToString());
	}

	/// <summary>
	/// Starts at most one request per pocket; the request handle doubles as the in-flight flag read
	/// by Sent and Ready.
	/// </summary>
	public void Send()
	{
		if(www != null) return;

		www = new WWW(MimeniaAnalytics.serverURL, form);
	}

	public bool Sent
	{
		get { return (www != null); }
	}

	/// <summary>
	/// Called by the poller. A reply body containing "OK" deletes the pocket; any other finished
	/// reply clears the request so Ready allows sending it again.
	/// </summary>
	public void CheckDone()
	{
		if(www == null) return;
		if(!www.isDone) return;

		if(www.text.Contains("OK"))
			Destroy();
		else
			www = null;
	}

	/// <summary>
	/// Ready only when no request is in flight and there are recorded events.
	/// </summary>
	public bool Ready
	{
		get
		{
			if(www != null) return false;
			return (!IsEmpty);
		}
	}

	public bool IsEmpty
	{
		get { return string.IsNullOrEmpty(pocket); }
	}
}

public class MimeniaAnalytics : MonoBehaviour
{
	public static readonly string serverURL = "https://stats.example/analytics3/";
	public static int PluginVersion = 3;

	private static uint _pocketNum = 0;
	/// <summary>
	/// Persisted under "A_PN". Zero stands for not yet read, so the getter retries PlayerPrefs
	/// while the value is zero, and an unparsable stored value reads as zero. The setter saves
	/// immediately.
	/// </summary>
	private static uint PocketNumber
	{
		get
		{
			if(_pocketNum == 0)
			{
				if(PlayerPrefs.HasKey("A_PN"))
				{
					string s = PlayerPrefs.GetString("A_PN");
					if(!uint.TryParse(s, out _pocketNum))
						_pocketNum = 0;
				}
				else
					_pocketNum = 0;
			}

			return _pocketNum;
		}

		set
		{
			_pocketNum = value;
			PlayerPrefs.SetString("A_PN", _pocketNum.ToString());
			PlayerPrefs.Save();
		}
	}

	private static uint _sessionNo = 0;
	/// <summary>
	/// Same scheme as PocketNumber under "A_SN"; incremented once per Awake and again when a
	/// resumed session is treated as new.
	/// </summary>
	private static uint SessionNumber
	{
		get
		{
			if(_sessionNo == 0)
			{
				if(PlayerPrefs.HasKey("A_SN"))
				{
					string s = PlayerPrefs.GetString("A_SN");
					if(!uint.TryParse(s, out _sessionNo))
						_sessionNo = 0;
				}
				else
					_sessionNo = 0;
			}

			return _sessionNo;
		}

		set
		{
			_sessionNo = value;
			PlayerPrefs.SetString("A_SN", _sessionNo.ToString());
			PlayerPrefs.Save();
		}
	}

	private static FAPocket _curPocket = null;
	/// <summary>
	/// Reading this while it is null allocates the next pocket number, tags the pocket with the
	/// session number and appends it to the list, so even a comparison against CurrentPocket can
	/// create a pocket.
	/// </summary>
	private static FAPocket CurrentPocket
	{
		get
		{
			if(_curPocket == null)
			{
				uint pocnum = ++PocketNumber;
				_curPocket = new FAPocket(pocnum);
				_curPocket.AddHeader("SN", SessionNumber.ToString());
				pockets.Add(_curPocket);
			}

			return _curPocket;
		}

		set
		{
			_curPocket = value;
		}
	}

	/// <summary>
	/// Also detaches the current pocket, so the next Log starts a new one.
	/// </summary>
	public static void RemovePocket(FAPocket pPocket)
	{
		pockets.Remove(pPocket);
		if(_curPocket == pPocket) CurrentPocket = null;
	}

	static long startSessionTime = 0;
	static MimeniaAnalytics	instance = null;

	static List<FAPocket> pockets = new List<FAPocket>();

	static int spoolperiod = 60;
	static float timer = spoolperiod;

	/// <summary>
	/// Only the first instance survives scene loads. Stored pockets are loaded before the session
	/// counter is bumped, and LOADING_BEGIN then goes into a brand-new pocket.
	/// </summary>
	void Awake()
	{
		if(instance == null)
		{
			instance = this;
			GameObject.DontDestroyOnLoad(gameObject);

			LoadStoredEvents();
			CurrentPocket = null;

			SessionNumber++;

			Log(AnalyticsTag.LOADING_BEGIN);
		}
		else
		{
			Destroy(gameObject);
		}
	}

	void OnDestroy()
	{
		if(startSessionTime > 1 && instance == this)
		{
			EndSession();
		}
	}

	/// <summary>
	/// Ignored until StartSesstion has stamped the session start time; pausing logs SESSION_PAUSED
	/// and sends, while resuming goes through the continue path.
	/// </summary>
	void OnApplicationPause(bool isPaused)
	{
		if(startSessionTime < 1) return;

		if(instance == null || instance != this) return;

		if(isPaused) EndSession(true);
		else         StartSesstion(true);
	}

	/// <summary>
	/// Reloads pockets whose event key exists among the last eleven numbers. Example: counter 25
	/// scans 15 to 25; counter 4 scans 0 to 4. Pockets with no events are left out of the list.
	/// </summary>
	static void LoadStoredEvents()
	{
		uint last = PocketNumber;
		if(last > 0)
		{
			for(uint first = last > 10 ? last - 10 : 0; first <= last; ++first)
			{
				if(PlayerPrefs.HasKey("PD_" + first.ToString()))
				{
					FAPocket pocket = new FAPocket(first);
					if(!pocket.IsEmpty)
						pockets.Add(pocket);
				}
			}
		}
	}

	public static void OnPlayerLoaded()
	{
		Player.OnSaved += OnPlayerSaved;

		StartSesstion();
		Send(true);
	}

	/// <summary>
	/// Detaches the current pocket on each player save so later events start a new batch, then
	/// sends the first listed pocket.
	/// </summary>
	static void OnPlayerSaved(Player pPlayer)
	{
		CurrentPocket = null;
		Send();
	}

	string CurrentExp()
	{
		return (Player.Current != null) ? Player.Current.Items.Experience.Count.ToString() : string.Empty;
	}

	public static void StartSesstion(bool isContinue = false)
	{
		if(isContinue)
		{
			long period = SDK.Tools.Clocks.UnixTime - startSessionTime;
			// A resume more than 300 seconds after the session start, or with the clock behind it,
			// counts as a new session with a new pocket, the next session number and a full start.
			// Example: start at 1000, resume at 1200 logs SESSION_CONTINUE; resume at 1400 starts
			// over.
			if(period > 300 || period < 0)
			{
				CurrentPocket = null;
				SessionNumber++;
				StartSesstion();
			}
			else
				Log(AnalyticsTag.SESSION_CONTINUE, instance.CurrentExp());
		}
		else
		{
			startSessionTime = SDK.Tools.Clocks.UnixTime;
			Log(AnalyticsTag.SESSION_BEGIN, instance.CurrentExp());

			// Strips spaces, carriage returns, newlines and tabs from the serialized inventory so
			// the header stays one compact string.
			CurrentPocket.AddHeader("IT", Player.Current.Items.Serialize().ToString().Replace(" ", string.Empty).Replace("\r", string.Empty).Replace("\n", string.Empty).Replace("\t", string.Empty));
			CurrentPocket.AddHeader("VI", SDK.Tools.NativeTools.InstallerId);
			CurrentPocket.AddHeader("LV", Player.Current.level.ToString());

			if(!string.IsNullOrEmpty(SDK.SocialPlatforms.SocialManager.id))
			{
				CurrentPocket.AddHeader("FB", SDK.SocialPlatforms.SocialManager.id);

				if(SDK.SocialPlatforms.SocialManager.player != null)
				{
					if(!string.IsNullOrEmpty(SDK.SocialPlatforms.SocialManager.player.gender))
						CurrentPocket.AddHeader("US", SDK.SocialPlatforms.SocialManager.player.gender);
					if(!string.IsNullOrEmpty(SDK.SocialPlatforms.SocialManager.player.bdate))
						CurrentPocket.AddHeader("UD", SDK.SocialPlatforms.SocialManager.player.bdate);
				}
			}

			// The new pocket is last in the list, so any earlier pockets are sent here.
			if(pockets.Count > 1) Send(true);
		}
	}

	void EndSession(bool isContinue = false)
	{
		if(isContinue)
			Log(AnalyticsTag.SESSION_PAUSED, CurrentExp());
		else
			Log(AnalyticsTag.SESSION_END, CurrentExp());

		Send();
	}

	/// <summary>
	/// Restarts the poller and walks the pocket list. Without sendAll only the first pocket is
	/// considered; with it, every pocket before the current one is, stopping when the current
	/// pocket is reached.
	/// </summary>
	static void Send(bool sendAll = false)
	{
		instance.StopAllCoroutines();
		instance.StartCoroutine(SaveChecker());

		timer = spoolperiod;

		for(int i = 0; i < pockets.Count; ++i)
		{
			FAPocket pocket = pockets[i];

			if(sendAll && pocket == CurrentPocket) break;

			if(pocket.Ready)
			{
				// A ready current pocket is detached before sending, so new events go to a fresh
				// pocket rather than into the one in flight.
				if(pocket.Equals(CurrentPocket))
				{
					CurrentPocket = null;
				}

				pocket.Send();
			}
			else if(pocket != CurrentPocket && pocket.IsEmpty)
			{
				RemovePocket(pocket);
				pocket.Destroy();
				--i;
			}

			if(!sendAll) break;
		}
	}

	/// <summary>
	/// After half a second, checks every in-flight pocket once per second until none remain. It
	/// walks backwards because CheckDone can remove a pocket from the list.
	/// </summary>
	static IEnumerator SaveChecker()
	{
		yield return new WaitForSeconds(0.5f);

		bool anysent = true;

		while(anysent)
		{
			anysent = false;

			for(int i = pockets.Count - 1; i >= 0; -- i)
			{
				if(pockets[i] == null) continue;

				if(pockets[i].Sent)
				{
					pockets[i].CheckDone();
					anysent = true;
				}
			}

			yield return new WaitForSeconds(1);
		}

		yield return null;
	}

	public static void Log(AnalyticsTag pTag, int pVal1)
	{
		Log(pTag, pVal1.ToString());
	}

	public static void Log(AnalyticsTag pTag, string pVal1, int pVal2)
	{
		Log(pTag, pVal1, pVal2.ToString());
	}

	/// <summary>
	/// Every logged event lands in the current pocket and is written to PlayerPrefs straight away.
	/// </summary>
	public static void Log(AnalyticsTag pTag, string pVal1 = "", string pVal2 = "")
	{
		CurrentPocket.AddEvent(pTag, pVal1, pVal2);
	}
}
