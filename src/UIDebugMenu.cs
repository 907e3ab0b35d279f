/*
 * Runs a tester menu whose buttons call straight into the coin, life, level record, ad and API
 * managers, while the coin label follows CoinageManager's change event. The window opens from the
 * optional open button or from a secret tap sequence: each D1–D6 call appends a digit and restarts
 * a countdown that Update uses to match and expire the taps. Comments flow in two steps:
 * OpenCommentsWindow or AddComment asks APIManager, which calls back UpdateLevelComments to
 * rebuild the list from its cache.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIDebugMenu : MonoBehaviour
{
	public static UIDebugMenu Instance;
	
	public GameObject windowGO;
	public UIButton openButton;
	public UIButton closeButton;
	public UILabel coinCountLabel;
	public UIInput testerNameInput;
	
	
	//--comments
	public GameObject commentsWindowGO;
	public UIButton openCommentsButton;
	
	public UITextList commentsTextList;
	
	public UIInput commentInput;
	
	public UILabel commentTitle;
	
	public UILabel versionLabel;
	
	public UILabel unlockLevelLabel;
	public UISlider unlockLevelSlider;
	
	/// <summary>
	/// Seconds left before pending taps expire; each tap resets it to sequenceTimeInc, so taps must
	/// follow each other within that time.
	/// </summary>
	public float sequenceTime = 0;
	public float sequenceTimeInc = 1;
	public List<int> sequenceQueue = new List<int>();
	/// <summary>
	/// Taps that must lead the queue, in this order, to open the window.
	/// </summary>
	public List<int> sequence = new List<int>(){1,2,3,4};
	
	void Awake()
	{
		Instance = this;
	}
	
	// Use this for initialization
	void Start ()
	{
		// Closing first puts the window and open button into a known state whatever the scene was
		// saved with.
		CloseDebugWindow();
		
		if (openButton != null) 
		{
			EventDelegate.Add(openButton.onClick, OpenDebugWindow);
		}
		
		// Unlike openButton, closeButton and unlockLevelSlider are used without a null check, so
		// both must be assigned.
		EventDelegate.Add(closeButton.onClick, CloseDebugWindow);
		EventDelegate.Add(CoinageManager.Instance.OnValueChanged, UpdateCoinCount);
		UpdateCoinCount();

		EventDelegate.Add(unlockLevelSlider.onChange, OnLevelSliderChanged);
		
		// Plain assignment, so this handler takes the place of any set before.
		APIManager.instance.onLevelCommentUpdated = UpdateLevelComments;
		versionLabel.text = "Ver: " + GameManager.Instance.version;
	}
	
	public void OpenDebugWindow()
	{
		windowGO.SetActive(true);
		if (openButton != null) 
		{
			openButton.gameObject.SetActive(false);
		}
		UpdateTesterNameInput();
	}
	
	public void CloseDebugWindow()
	{
		windowGO.SetActive(false);
		
		if (openButton != null) 
		{
			openButton.gameObject.SetActive(true);
		}
	}
	
	
	
	public void OpenCommentsWindow()
	{
		commentsWindowGO.SetActive(true);
		openCommentsButton.gameObject.SetActive(false);

		// Without a selected level no request is sent and the list only shows a hint.
		if(GameManager.Instance.selectedLevelInfo != null)
		{
			commentsTextList.Clear();
			commentTitle.text = "Fetching Comments for level "+GameManager.Instance.selectedLevelInfo.LevelNumber;
			// This string should be eventually be replaced with the comments (as is set up in UpdateLevelComments()
			commentsTextList.Add("Working on getting comments.\n\n\n");
			
			APIManager.instance.GetLevelComments(GameManager.Instance.selectedLevelInfo.LevelNumber);
		}
		else
		{
			commentsTextList.Clear();
			commentTitle.text = "No Comments";
			commentsTextList.Add("Comments are only available when selecting or playing a level.\n\n\n");
		}
	}        
	
	public void AddComment()
	{
		// Sends only with a selected level and non-empty text, then empties the input for the next
		// comment.
		if(GameManager.Instance.selectedLevelInfo != null && !string.IsNullOrEmpty(commentInput.value))
		{
			APIManager.instance.AddLevelComment(GameManager.Instance.selectedLevelInfo.LevelNumber, commentInput.value);
			commentInput.value = string.Empty;
		}
	}
	
	/// <summary>
	/// Rebuilds the list from APIManager's cached comments for the level; with no entry, the list
	/// stays empty under the new title. The bracketed hex codes are color tags for the name and
	/// text.
	/// </summary>
	public void UpdateLevelComments(int level)
	{
		commentsTextList.Clear();
		commentTitle.text = "Tester Comments for level "+level;
		if(APIManager.instance.levelComments.ContainsKey(level))
		{
			foreach(APIManager.Comment comment in APIManager.instance.levelComments[level])
			{
				if(comment.you)
				{
					commentsTextList.Add("[8888FF]You: [FFFFFF]"+comment.text.Trim()+"\n");
				}
				else
				{
					commentsTextList.Add("[AAAAFF]"+comment.name+": [FFFFFF]"+comment.text.Trim()+" \n");
				}
			}
		}
	}
	
	public void CloseCommentsgWindow()
	{
		commentsWindowGO.SetActive(false);
		openCommentsButton.gameObject.SetActive(true);
	}
	
	public void ClearPurchasedSwag()
	{
		SwagManager.Instance.ResetWagDB();
	}
	
	//--add coins
	public void AddCoins1()
	{
		CoinageManager.Instance.Credit(1);
	}
	public void AddCoins100()
	{
		CoinageManager.Instance.Credit(100);
	}
	public void AddCoins1000()
	{
		CoinageManager.Instance.Credit(1000);
	}
	
	public void ResetUniRate()
	{
		if(UniRate.Instance != null)
		{
			UniRate.Instance.Reset();
		}
	}
	
	//--subtract coins
	public void SubCoins1()
	{
		CoinageManager.Instance.Debit(1);
	}
	public void SubCoins100()
	{
		CoinageManager.Instance.Debit(100);
	}
	public void SubCoins1000()
	{
		CoinageManager.Instance.Debit(1000);
	}
	
	public void ClearSuperGummies()
	{
		SuperGummyManager.Instance.ResetSuperDB();
		if(UISuperGummyManager.instance != null)
		{
			UISuperGummyManager.instance.UpdatedUnitCounts();
		}
	}
	
	public void ClearLevelRecords()
	{
		LevelAndScoreRecordsManager.Instance.ClearRecords();
	}
	
	public void AddLife()
	{
		LifeManager.Instance.AddOneLife();
	}
	
	public void RemoveLife()
	{
		LifeManager.Instance.DeductOnelife();
	}
	
	public void UpdateCoinCount()
	{
		coinCountLabel.text = CoinageManager.Instance.GetBalance().ToString();
	}
	
	public void FacebookRequestLife()
	{
		string message = "DEBUG Request a life";
		string title = "DEBUG Request a life";
		
		FB.AppRequest
		(
			message,
			Facebook.OGActionType.AskFor,
			"YOUR_FACEBOOK_APP_ID",
			null, // a comma-separated list of user ids or a list in a string array
			"requestLife",
			title,
			null
		);
	}
	
	public void FacebookSendLife()
	{
		string message = "DEBUG Give Life!";
		string title = "DEBUG Give Life";
		
		FB.AppRequest
		(
			message,
			Facebook.OGActionType.Send,
			"YOUR_FACEBOOK_APP_ID",
			null, // a comma-separated list of user ids or a list in a string array
			"sentLife",
			title,
			null
		);
	}

	public void UpdateTesterNameInput()
	{
		testerNameInput.value = APIManager.instance.GetTesterName();
	}
	
	/// <summary>
	/// Reads the name back after sending so the input shows the value APIManager now holds.
	/// </summary>
	public void ApplyTesterName()
	{
		APIManager.instance.SetTesterName(testerNameInput.value);
		APIManager.instance.SendSetName();
		UpdateTesterNameInput();
	}    
	
	public void OnLevelSliderChanged()
	{
		// The slider value is scaled by 72 and truncated, e.g. 0.5 gives 36.0 and the label reads
		// Level 36.
		unlockLevelLabel.text = "Level "+(int)(unlockLevelSlider.value*72d);
	}

	/// <summary>
	/// Orders levels by LevelNumber ascending for UnlockLevels.
	/// </summary>
	private class SortGummyLabLevelInfo : IComparer<GummyLabLevelInfo> 
	{
		public int Compare(GummyLabLevelInfo c1, GummyLabLevelInfo c2)
		{
			return c1.LevelNumber.CompareTo(c2.LevelNumber);
		}
	}

	/// <summary>
	/// Clears level records, then records a one-star win for each level numbered below the slider
	/// value, in ascending level order because of the sort; at 0.5 (36) levels below 36 are won,
	/// and level 36, the one the label shows, is not.
	/// </summary>
	public void UnlockLevels()
	{
		int unlockLevels = (int)(unlockLevelSlider.value*72d);
		
		List<GummyLabLevelInfo> levels = LevelAndScoreRecordsManager.Instance.LevelsList.Levels;

		Debug.Log("SORT");
        levels.Sort(new SortGummyLabLevelInfo());
		Debug.Log("CLEAR");
		LevelAndScoreRecordsManager.Instance.ClearRecords();

		Debug.Log("ITIRATE "+levels.Count);
		foreach(GummyLabLevelInfo info in levels)
		{
			Debug.Log(info.LevelNumber);
			if(info.LevelNumber < unlockLevels)
			{
				Debug.Log(info.LevelNumber+" IS LESS THAN "+unlockLevels);
				LevelAndScoreRecordsManager.LevelRecord record = LevelAndScoreRecordsManager.Instance.GetRecord(info);

				record.LastScore = 666;
				record.StarCount = 1;
				Debug.Log("RECORD");
				LevelAndScoreRecordsManager.Instance.RecordLevelWon(record);
			}
		}
	}
	
	public void EnableAdsFree()
	{
		AdsManager.instance.SetAdsFree(true);
	}
	
	public void DisableAdsFree()
	{
		AdsManager.instance.SetAdsFree(false);
	}
	
	public void D1()
	{
		sequenceTime = sequenceTimeInc;
		sequenceQueue.Add(1);
	}
	
	public void D2()
	{
		sequenceTime = sequenceTimeInc;
		sequenceQueue.Add(2);
	}
	
	public void D3()
	{
		sequenceTime = sequenceTimeInc;
		sequenceQueue.Add(3);
	}
	
	public void D4()
	{
		sequenceTime = sequenceTimeInc;
		sequenceQueue.Add(4);
	}
	
	public void D5()
	{
		sequenceTime = sequenceTimeInc;
		sequenceQueue.Add(5);
	}

	public void D6()
	{
		sequenceTime = sequenceTimeInc;
		sequenceQueue.Add(6);
	}

	// Update is called once per frame
	void Update ()
	{	
		if(sequenceTime > 0)
		{
			sequenceTime -= Time.deltaTime;

			bool success = false;

			// Only the first sequence.Count taps are compared, so extra trailing taps still match,
			// but a wrong first tap blocks a match until the countdown clears the queue; e.g.
			// 1,2,3,4,5 opens the window while 5,1,2,3,4 does not.
			if(sequenceQueue.Count >= sequence.Count)
			{
				success = true;
				for(int i=0; i<sequence.Count; i++)
				{
					if(sequenceQueue[i] != sequence[i])
					{
						success = false;
					}
				}
			}

			// A match opens the window once; the taps are dropped so it can be closed at once.
			if(success)
			{
				OpenDebugWindow();
				sequenceQueue.Clear();
			}

			// A gap longer than sequenceTimeInc after the last tap drops every pending tap and
			// parks the timer at zero.
			if(sequenceTime <= 0)
			{
				sequenceQueue.Clear();
				sequenceTime = 0;
			}
		}
	}
}
