using System.IO;
using UnityEngine;
using TwitterKit.Unity;
using SA.Common.Pattern;

/// <summary>
/// Holds two posting paths: the SPTwitter Post(Data, callback) flow and the Twitter Kit
/// Post(string, Texture2D) compose flow, each with its own state.
/// </summary>
public class TwitterManager : Singleton<TwitterManager>
{
	// Info : 이벤트특별메일 에서 "트위터 공유" 기능으로 Tweets을 전송
	private const string ConsumerKey = "YOUR_TWITTER_CONSUMER_KEY";
	private const string ConsumerSecret = "YOUR_TWITTER_CONSUMER_SECRET";
	
	public class Data
	{
		public string  PostText;  // 트위터 text
		public Texture2D PostImage; // 트위터 image
		
		public Data(string text, Texture2D image = null)
		{
			this.PostText  = text;
			this.PostImage = image;
		}
	}
	
	private System.Action<bool> _postDelegate;
	private Data 	   _postData;
	
	bool mIsPostingFlag = false; // Info.사용하는 중간 FLAG (로그인 중인지 포스팅 중인지 체크용)
	
	// Info.트위터 로그인/포스팅 처리
	TwitterSession mSession;
	bool mIsTwitterAuthenticated = false;
	bool mIsPosting = false;
	
	public System.Action OnTwitterPostSuccess; // Info.성공시 RewardManager에게 보상을 받을 수 있도록 알려주는 Action


	void Awake()
	{
		SPTwitter.Instance.Init(ConsumerKey, ConsumerSecret);
	}

	public void IOS_TwitterInit()
	{
	}

	#region Twitter Handling Methods
	/// <summary>
	/// Handlers are added on each enable and removed on each disable.
	/// </summary>
	void OnEnable()
	{
		//Info: 함수 등록
		SPTwitter.Instance.OnTwitterInitedAction += OnTwitterInit; //자동 저장 토큰 값을 로드합니다
		SPTwitter.Instance.OnAuthCompleteAction += OnTwitterAuth;  //트이터 유저를 인증합니다
		SPTwitter.Instance.OnPostingCompleteAction += OnTwitterPost; // 트위터 포스팅을 하고 포스팅이 완료되면
	}

	void OnDisable()
	{
		SPTwitter.Instance.OnTwitterInitedAction -= OnTwitterInit;
		SPTwitter.Instance.OnAuthCompleteAction -= OnTwitterAuth;
		SPTwitter.Instance.OnPostingCompleteAction -= OnTwitterPost;
	}

	//Info ; 자동 저장 토큰 값을 로드합니다
	void OnTwitterInit(TWResult obj)
	{
		// A saved session counts as a login, so a queued post is sent right after init.
		if (SPTwitter.Instance.IsAuthed)
		{
			OnTwitterAuth(null);
		}

		Debug.Log("TW_ OnTwitterInit");
	}
	
	//Info ; 트위터 로그인
	void OnTwitterAuth(TWResult res)
	{
		//트위터에 로그인한 상태에서 포스팅 내용이 있다면 작동
		if (SPTwitter.Instance.IsAuthed && (_postData != null)) 
			SendData(_postData);
		
		Debug.Log("TW_ OnTwitterAuth res: " + res);
	}

	//Info ; 포스팅 완료
	void OnTwitterPost(TWResult res)
	{
		if (res.IsSucceeded)
		{
			if(_postDelegate != null)	_postDelegate(true);
		}
		else 
		{
			if(_postDelegate != null)	_postDelegate(false);
		}

		// The pending post and callback are cleared after any result, so each callback runs at
		// most once.
		_postData = null;
		_postDelegate = null;
		
		Debug.Log("TW_ OnTwitterPost : " + res.IsSucceeded);
	}
	#endregion
	
	//Info ; 포스팅 보내기
	private void SendData(Data data)
	{
		if (data.PostImage != null)
			SPTwitter.Instance.Post(data.PostText, data.PostImage);
		else
			SPTwitter.Instance.Post(data.PostText);
	}
	/// :: 외부호출 메서드 ::
	public void Post(Data postData, System.Action<bool> postDelegate)
	{
		_postData = postData;
		_postDelegate = postDelegate;
		
		if (!SPTwitter.Instance.IsInited)
		{
			SPTwitter.Instance.Init();
		}
		else if (!SPTwitter.Instance.IsAuthed)
		{
			SPTwitter.Instance.AuthenticateUser();
		}
		else
		{
			SendData(_postData);
		}
	}
	
	public void Post(string message_, Texture2D texture_)
	{
		string message = message_;
		Texture2D texture = texture_;
		
		// The first call only logs in and shows a toast; nothing is posted until Post is called
		// again after login.
		if (mIsTwitterAuthenticated == false) 
		{
			mIsPosting = true;
			
			TwitterSession _session = Twitter.Session;
			if(_session == null)
				Twitter.LogIn(OnLoginSuccess, OnLoginFail);
			else
				OnLoginSuccess(_session);
		}
		else
		{
			// The texture must be non-null and readable to encode; the PNG is written to a fixed
			// file replaced on each share.
			byte[] bytes = texture.EncodeToPNG();
			
			File.WriteAllBytes(Application.persistentDataPath + "/twitterShare.png", bytes);
			string mediaPath = Application.persistentDataPath + "/twitterShare.png";

			Twitter.Compose(mSession, mediaPath, message, null, OnComposeSuccess, OnComposeFail, OnComposeCancle);
		}
	}

	private void OnLoginSuccess(TwitterSession _session)
	{
		mSession = _session;
		mIsPostingFlag = false;
		
		Debug.Log(mSession.id);
		mIsTwitterAuthenticated = true;
		
		if (mIsPosting == true)
		{
			mIsPosting = false;

			SceneBase.Instance.showToast(Localization.Get("LABEL_TWITTER_LOGIN") );
		}
	}
	private void OnLoginFail(ApiError _error)
	{
		mIsPostingFlag = false;
		Debug.Log("Twitter Login Fail : " + _error);
	}
	private void OnComposeSuccess(string _detail)
	{
		mIsPostingFlag = false;
		
		// Info.완료되었을 때 Event.3_2 보상 핸들링
		if(OnTwitterPostSuccess != null)	OnTwitterPostSuccess();
		
		Debug.Log(_detail);
	}
	private void OnComposeFail(ApiError _error)
	{
		mIsPostingFlag = false;
		Debug.Log("에러코드 : " + _error.code + " 트위터 공유 에러 : " + _error.message);
		SceneBase.Instance.showToast(Localization.Get("DAY7_LABEL_2"));
	}
	private void OnComposeCancle()
	{
		Debug.Log("공유 취소");
		mIsPostingFlag = false;
		SceneBase.Instance.showToast(Localization.Get("DAY7_LABEL_2"));
	}
}
