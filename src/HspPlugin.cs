using System.Collections.Generic;
using UnityEngine;

public class HspPlugin
{
	/**
	 * HSP Static 클래스 객체 
	 */
	public static HspPlugin _instance; 
	
	/** 
	 * HSP를 제어하는 컨트롤러 오브젝트 
	 */
	public HspPluginController _controller;

	/** 
	 * HSP를 요청 처리에 대한 Listener 
	 */
	public IResponseHander resHandler; 

	/** 
	 * HSP UI에 대한 Listner 
	 */
	public IUINotificationHandler notiHandler; 

	
	/* 
	 * HSP Client 버전 
	 */
	public static string version
	{ 
		get 
		{ 
			return "1.2.8"; 
		}
	}
	
	/* 
	 * HSPPlugin 객체 생성
	 **/
	public static HspPlugin instance
	{
		get
		{
			// Lazy creation without locking. It is intended for Unity's main thread, where the
			// callbacks also run.
			if (_instance == null)
				_instance = new HspPlugin();			
			return _instance;
		}
	}

	/* 
	 * HSP모듈과의 통신을 담당하는 컨트롤러 오브젝트를 가져온다.
	 */
	public HspPluginController controller
	{
		get
		{
			if(_controller == null)
			{
				// FindObjectOfType returns null when no HspPluginController is in the scene, and
				// the cast then throws on Awake. The getter relies on Awake storing the controller
				// into _controller, because this method never assigns it.
				((HspPluginController)Object.FindObjectOfType(typeof(HspPluginController))).Awake();
			}

			return _controller;
		}
		set
		{
			// Reassigning the same controller is a no-op.
			if(_controller == value)
				return;

			_controller = value;
		}
	}
	
	/* parsing을 위한 static 함수들 */
	public static bool GetIntValue(ref int intValue, ref string source)
	{
		// Every field in a reply is terminated by '$'. A false return means no terminator was
		// left, and the source is left untouched. A field that is present but not numeric makes
		// int.Parse throw instead of returning false.
		int index = source.IndexOf('$');

		if(index == -1)
		{
			return false;
		}
		intValue = int.Parse(source.Substring(0, index));
		// Consumes the field and its '$' from the caller's string through ref. That is why the
		// order of Get* calls in each parser must match the order of fields in the reply exactly.
		source = source.Remove(0, index + 1);
		return true;
	}

	public static bool GetLongValue(ref long longValue, ref string source)
	{
		int index = source.IndexOf('$');
		
		if(index == -1)
		{
			return false;
		}
		longValue = long.Parse(source.Substring(0, index));
		source = source.Remove(0, index + 1);
		return true;
	}
	public static bool GetDoubleValue(ref double doubleValue, ref string source)
	{
		int index = source.IndexOf('$');
		if(index == -1)  
		{
			return false;
		}
		// The reply writes "12.5" whatever the device's decimal separator.
		doubleValue = double.Parse(source.Substring(0, index), System.Globalization.CultureInfo.InvariantCulture);
		source = source.Remove(0, index + 1);
		return true;
	}

	public static bool GetBoolValue(ref bool boolValue, ref string source)
	{
		int index = source.IndexOf('$');
		if(index == -1)
		{
			return false;
		}
		// Only the exact lowercase text "true" gives true. "True", "1" and an empty field all give
		// false, and the call still returns true.
		boolValue = (source.Substring(0, index) == "true")?true:false;
		source = source.Remove(0, index + 1);
		return true;
	}
	
	public static bool GetStringValue(ref string stringValue, ref string source)
	{
		int index = source.IndexOf('$');
		if(index == -1)
		{
			return false;
		}
		// The string field is length-prefixed: "<len>$<text>$". The length is read first, then
		// exactly that many characters are taken, so the text itself may contain '$'. Example:
		// "5$ab$cd$rest" yields "ab$cd" and leaves "rest".
		int length = int.Parse(source.Substring(0, index));
		
		source = source.Remove(0, index + 1);
		stringValue = source.Substring(0, length);
		// Removes length + 1 characters to drop the trailing '$' after the text. If the reply is
		// shorter than the stated length, Substring or Remove throws ArgumentOutOfRangeException
		// rather than returning false.
		source = source.Remove(0, length + 1);
		
		return true;
	}


	/* ******************* NOMAD에 대한 enum **************************/


	/**
	 * HSP Plugin의 상태 
	 */
	public enum HSPState : int
	{
		/// <summary>
		/// The members are numbered implicitly from 0 in declaration order. Inserting a member
		/// would change the meaning of every later value received from the platform.
		/// </summary>
		NOT_INITIALIZED = 0, 
		ONLINE, 
		SUSPENDED, 
		OFFLINE, 
		ONLINE_FIRST_LOGIN,
		NOMAD_FAIL, 
		LAUNCHING_SERVER_FAIL, 
		SILOS_FAIL, 
		UNKNOWN_EXCEPTION
	}

	/// <summary>
	/// This type only holds the pair of platform state and launch state. Both can be read through
	/// the fields or through the getters.
	/// </summary>
	public class UserState
	{
		public HSPState hspState;
		public LaunchingState launchingState;

		public UserState(HSPState hspState, LaunchingState launchingState)
		{
			this.hspState = hspState;
			this.launchingState = launchingState;
		}

		public HSPState GetHSPState()
		{
			return hspState;
		}
		public LaunchingState GetLaunchingState()
		{
			return launchingState;
		}
	}



	/// <summary>
	/// 업적 정보
	/// </summary>
	public class AchieveInfo
	{
		/// <summary>
		/// The value is the score multiplied by 100 as an integer. For example, 12.5 points arrives
		/// as 1250.
		/// </summary>
		public int achieveScore;  /** 업적 점수  float 값을 100배 해식 표시한 값이다. */
		public string achieveId; /** 업적 아이디 */
		public string achieveName;  /** 업적 명 */
		public string achieveDetailName; /** 업적 상세 설명 */
		public string achievedIconUrl; /** 업적 획득 아이콘 */
		public string unachievedIconUrl;  /** 업적 비 획득 아이콘 */

	}

	/**
	 * 업적 정보 리스트 
	 */
	public class AchieveInfoList
	{
		public AchieveInfo[] achieveInfoList; 

		/// <summary>
		/// Reply layout: "&lt;count&gt;$" followed by count records of score, id, name, detail,
		/// achieved icon and unachieved icon. On a truncated reply the constructor returns early.
		/// The array keeps its full length, but the entries at and after the break point are partly
		/// filled or null.
		/// </summary>
		public AchieveInfoList(string achieveInfoListString)
		{
			int numOfAchieveInfo = 0;

			// When even the count is missing, achieveInfoList stays null rather than empty, so
			// callers must check for null.
			if(!GetIntValue(ref numOfAchieveInfo, ref achieveInfoListString))
			{
				return;
			} 
			
			// A negative count makes the array allocation throw OverflowException.
			achieveInfoList = new AchieveInfo[numOfAchieveInfo];
			
			for (int i = 0; i < numOfAchieveInfo; i++)
			{
				achieveInfoList[i] = new AchieveInfo();
				
				if(!GetIntValue(ref achieveInfoList[i].achieveScore, ref achieveInfoListString))
				{
					return;
				}
				
				if(!GetStringValue(ref achieveInfoList[i].achieveId, ref achieveInfoListString))
				{
					return;
				}
				
				if(!GetStringValue(ref achieveInfoList[i].achieveName, ref achieveInfoListString))
				{
					return;
				}
				
				if(!GetStringValue(ref achieveInfoList[i].achieveDetailName, ref achieveInfoListString))
				{
					return;
				}

				if(!GetStringValue(ref achieveInfoList[i].achievedIconUrl, ref achieveInfoListString))
				{
					return;
				}

				if(!GetStringValue(ref achieveInfoList[i].unachievedIconUrl, ref achieveInfoListString))
				{
					return;
				}
			}
		} 

	}
	
	/**
	 * 랭킹 기간에 대한 enum 
	 */
	public enum RankingPeriod : int
	{
		/** 전체 기간 */
		TOTAL=0, 
		/** Monthly 랭킹 */
		MONTHLY, 
		/** weekly 랭킹 */
		WEEKLY,  
		/** daily 랭킹 */
		DAILY   
	}
	
	/** 
	 * 랭킹 타입  
	 */
	public enum RankingType : int 
	{
		/** 전체 */
		All = 1,  
		/** 나와 친구들 */
		Friend = 2 
	}
	
	/**
	 * 랭킹 정보 
	 */
	public class RankingInfo
	{
		/** 랭킹 구분 값 */
		public int rankingFactor;  

		/** 랭킹 기간 */
		public RankingPeriod rankingPeriod; 

		/** 랭킹 이름 */
		public string rankingName;  

		/** 랭킹 점수 단위 */
		public string unit;   
	}

	/**
	 * 랭킹 정보 List  
	 */
	public class RankingInfoList
	{
		public int repRankingFactor; /** 대표 랭킹 구분 값 */ 
		public string repRankingName; /** 대표 랭킹 이름 */
		public RankingInfo[] rankingInfoList; 

		/// <summary>
		/// Reply layout: the representative factor, then the representative name, then
		/// "&lt;count&gt;$" and count records of factor, period, name and unit. If parsing stops
		/// early, the later fields keep their defaults and rankingInfoList may be null.
		/// </summary>
		public RankingInfoList(string rankingInfoListString)
		{
			if(!GetIntValue(ref repRankingFactor, ref rankingInfoListString))
			{
				return;
			}
			
			if(!GetStringValue(ref repRankingName, ref rankingInfoListString))
			{
				return;
			}
			
			int numOfRankingInfo = 0;
			
			if(!GetIntValue(ref numOfRankingInfo, ref rankingInfoListString))
			{
				return;
			}
			
			rankingInfoList = new RankingInfo[numOfRankingInfo];
			
			for (int i = 0; i < numOfRankingInfo; i++)
			{
				rankingInfoList[i] = new RankingInfo();
				if(!GetIntValue(ref rankingInfoList[i].rankingFactor, ref rankingInfoListString))
				{
					return;
				}
				
				int periodValue = 0;
				if(!GetIntValue(ref periodValue, ref rankingInfoListString))
				{
					return;
				}
				else
				{
					// The cast does not validate the value. A period outside 0 to 3 is stored as
					// an undefined RankingPeriod value.
					rankingInfoList[i].rankingPeriod = (RankingPeriod)periodValue;
				}
				
				if(!GetStringValue(ref rankingInfoList[i].rankingName, ref rankingInfoListString))
				{
					return;
				}
				if(!GetStringValue(ref rankingInfoList[i].unit, ref rankingInfoListString))
				{
					return;
				}
			}
		} 
	}

	/**
	 * 랭킹 점수 정보 
	 */
	public class RankingScore
	{
		/** 랭킹 등수  */
		public int rankingGrade;

		/** 랭킹 점수 */
		public double rankingScore;
		
	}

	/**
	 * 랭킹 점수 정보 리스트 
	 */
	public class RankingScoreList
	{
		public RankingScore[] rankingScoreList;
		
		/// <summary>
		/// Reply layout: "&lt;count&gt;$" and then count pairs of grade and score. A missing count
		/// leaves the array null.
		/// </summary>
		public RankingScoreList(string rankingScoreListString)
		{
			int numOfRankingScore = 0;
			
			if(!GetIntValue(ref numOfRankingScore, ref rankingScoreListString))
			{
				return;
			}
			
			rankingScoreList = new RankingScore[numOfRankingScore];
			
			for (int i = 0; i < numOfRankingScore; i++)
			{
				rankingScoreList[i] = new RankingScore();
				if(!GetIntValue(ref rankingScoreList[i].rankingGrade, ref rankingScoreListString))
				{
					return;
				}
				if(!GetDoubleValue(ref rankingScoreList[i].rankingScore, ref rankingScoreListString))
				{
					return;
				}
			}
		} 
	}

	/**
	 * 랭킹 유저 정보 
	 */
	public class RankingUser
	{
		/** 랭킹 등수 */
		public int rankingGrade; 
		/** 랭킹 점수  부동 소수 점 값을 100배 한 값이다.*/
		public double rankingScore; 
		/** 유저 멤버 번호  */
		public long memberNo; 
		/** 유저 닉네임 */
		public string nickName; 
	}
	/**
	 * 랭킹 유저 리스트 
	 */
	public class RankingUserList
	{
		public RankingUser[] rankingUserList;
		
		/// <summary>
		/// Reply layout: "&lt;count&gt;$" and then count records of grade, score, memberNo and
		/// nickname. memberNo is parsed as long because member numbers may exceed the int range.
		/// </summary>
		public RankingUserList(string rankingUserListString)
		{
			int numOfRankingUser = 0;
			
			if(!GetIntValue(ref numOfRankingUser, ref rankingUserListString))
			{
				return;
			}
			
			rankingUserList = new RankingUser[numOfRankingUser];
			
			for (int i = 0; i < numOfRankingUser; i++)
			{
				rankingUserList[i] = new RankingUser();
				if(!GetIntValue(ref rankingUserList[i].rankingGrade, ref rankingUserListString))
				{
					return;
				}
				if(!GetDoubleValue(ref rankingUserList[i].rankingScore, ref rankingUserListString))
				{
					return;
				}
				if(!GetLongValue(ref rankingUserList[i].memberNo, ref rankingUserListString))
				{
					return;
				}
				if(!GetStringValue(ref rankingUserList[i].nickName, ref rankingUserListString))
				{
					return;
				}
			}
		} 
	}
	
	/**
	 * 인맥 속성 
	 */
	public enum RelationsType : int
	{
		/// <summary>
		/// The numbering starts at 1, so 0 is not a valid relation type.
		/// </summary>
		FRIEND = 1,  /** 친구  */
		BLOCKING,  /** 차단  */
		FOLLOWER   /** 팔로윙  */
	}
	
	/**
	 * 인맥 정보 
	 */
	public class UserInfo
	{
		public long memberNo;  /** 멤버의 번호 */
		public string nickName;  /** 멤버 닉네임 */
		public RelationsType relationsType;  /** 타입각  */
		public bool online;  /** 온라인 여부 */
		public int recentlyPlayedGameNo; /** 마지막 플레이한 게임 번호 */
		public string phoneNo; /** 휴대폰 번호 */
	}
	
	/**
	 * 인맥 리스트  
	 */
	public class UserInfoList
	{
		public UserInfo[] userInfoList;  
		/// <summary>
		/// Reply layout: "&lt;count&gt;$" and then count records of memberNo, nickname, relation
		/// type, online, last played game number and phone number.
		/// </summary>
		public UserInfoList(string userInfoListString)
		{
			int numOfUserInfo = 0;
			
			if(!GetIntValue(ref numOfUserInfo, ref userInfoListString))
			{
				return;
			}
			
			userInfoList = new UserInfo[numOfUserInfo];
			
			for (int i = 0; i < numOfUserInfo; i++)
			{
				userInfoList[i] = new UserInfo();
				if(!GetLongValue(ref userInfoList[i].memberNo, ref userInfoListString))
				{
					return;
				}

				if(!GetStringValue(ref userInfoList[i].nickName, ref userInfoListString))
				{
					return;
				}

				int relationsValue = 0;
				if(!GetIntValue(ref relationsValue, ref userInfoListString))
				{
					return;
				}
				else
				{
					// The value is cast unchecked. Zero or an unknown code becomes an undefined
					// RelationsType, since FRIEND starts at 1.
					userInfoList[i].relationsType = (RelationsType)relationsValue;
				}

				if(!GetBoolValue(ref userInfoList[i].online, ref userInfoListString))
				{
					return;
				}
				if(!GetIntValue(ref userInfoList[i].recentlyPlayedGameNo, ref userInfoListString))
				{
					return;
				}
				if(!GetStringValue(ref userInfoList[i].phoneNo, ref userInfoListString))
				{
					return;
				}

			}
		} 
	}
	
	/** 
	 * 유저 프로필 
	 */
	public class UserProfile
	{
		public bool online; /** 온라인 여부 */

		public string nickName; /** 유저 닉네임 */

		public bool nickNameChanged; /** 유저 닉네임 변경 여부 */

		public string todaysWord; /** 유저 오늘의 한 마디 */

		public int todaysWordCount; /** 유저 오늘의 한 마디 변경 횟수 */

		public bool todaysWordPunished; /** 유저 오늘의 한 마디 변경에 대한 제재 여부 */

		public string todaysWordReleaseDate; /** 유저 오늘의 한 마디 제재 해제 일자 */

		public int age; /** 유저 연령대 */

		public int gender; /** 유저 성별  */

		public string phoneNo; /** 유저 휴대폰 번호 */

		public string me2dayId; /** 유저 me2day ID */

		public bool exposeOnline; /** 온라인 여부 */

		public bool exposeAge; /** 나이 노출 여부 */

		public bool exposeGender; /** 성별 노출 여부 */

		public bool exposeMe2day; /** me2day ID 노출 여부 */

		public RelationsType relationsType; /** 인맥 속성 */

		public string gameName; /** 게임중이라면 게임이 이름 */

		public string gameIconUrl; /** 게임중이라면 게임 아이콘 url */

		public int achieveCount; /** 유저 업적의  수 */

		public int achieveTotalScore; /** 유저 총 업적 점수 */

		public bool hasRepRanking; /** 유저의 대표 랭킹이 있는지 */

		public int repRankingFactor; /** 유저의 대표 랭킹 구분 값 */

		public string repRankingName; /** 유저의 대표 랭킹 이름 */

		public int repRankingGrade; /** 유저의 대표 랭킹 등수 */

		public int recentlyPlayedGameNo; /** 유저가 최근에 접속한 게임의 번호 */

		public string recentlyPlayedGameName; /** 유저가 최근에 접속한 게임의 이름 */

		public bool allowedPhoneBook; /** HSP 통신제 사용자의 SMS 발송 가능 여부 */


		/// <summary>
		/// Reply layout: the fields are read strictly in declaration order, from online through
		/// allowedPhoneBook. Adding or reordering a field here must match the platform's reply
		/// order, or every later field shifts. A parse that stops early leaves the remaining fields
		/// at their defaults: null, 0 or false.
		/// </summary>
		public UserProfile(string userProfileString)
		{
			if(!GetBoolValue(ref online, ref userProfileString))
			{
				return;
			}

			if(!GetStringValue(ref nickName, ref userProfileString))
			{
				return;
			}

			if(!GetBoolValue(ref nickNameChanged, ref userProfileString))
			{
				return;
			}

			if(!GetStringValue(ref todaysWord, ref userProfileString))
			{
				return;
			}

			if(!GetIntValue(ref todaysWordCount, ref userProfileString))
			{
				return;
			}

			if(!GetBoolValue(ref todaysWordPunished, ref userProfileString))
			{
				return;
			}

			if(!GetStringValue(ref todaysWordReleaseDate, ref userProfileString))
			{
				return;
			}

			if(!GetIntValue(ref age, ref userProfileString))
			{
				return;
			}

			if(!GetIntValue(ref gender, ref userProfileString))
			{
				return;
			}

			if(!GetStringValue(ref phoneNo, ref userProfileString))
			{
				return;
			}

			if(!GetStringValue(ref me2dayId, ref userProfileString))
			{
				return;
			}

			if(!GetBoolValue(ref exposeOnline, ref userProfileString))
			{
				return;
			}

			if(!GetBoolValue(ref exposeAge, ref userProfileString))
			{
				return;
			}

			if(!GetBoolValue(ref exposeGender, ref userProfileString))
			{
				return;
			}

			if(!GetBoolValue(ref exposeMe2day, ref userProfileString))
			{
				return;
			}

			int relationsValue = 0;
			if(!GetIntValue(ref relationsValue, ref userProfileString))
			{					
				return;
			}
			else
			{
				// The cast is unchecked, as in UserInfoList.
				relationsType = (RelationsType)relationsValue;
			}
			
			if(!GetStringValue(ref gameName, ref userProfileString))
			{
				return;
			}

			if(!GetStringValue(ref gameIconUrl, ref userProfileString))
			{
				return;
			}

			if(!GetIntValue(ref achieveCount, ref userProfileString))
			{
				return;
			}

			if(!GetIntValue(ref achieveTotalScore, ref userProfileString))
			{
				return;
			}

			if(!GetBoolValue(ref hasRepRanking, ref userProfileString))
			{
				return;
			}

			if(!GetIntValue(ref repRankingFactor, ref userProfileString))
			{
				return;
			}

			if(!GetStringValue(ref repRankingName, ref userProfileString))
			{
				return;
			}

			if(!GetIntValue(ref repRankingGrade, ref userProfileString))
			{
				return;
			}

			if(!GetIntValue(ref recentlyPlayedGameNo, ref userProfileString))
			{
				return;
			}

			if(!GetStringValue(ref recentlyPlayedGameName, ref userProfileString))
			{
				return;
			}

			if(!GetBoolValue(ref allowedPhoneBook, ref userProfileString))
			{
				return;
			}
		
		}
	}
	
	/**
	 * 서비스 런칭 에러 
	 */
	public enum LaunchingState : int
	{
		LAUNCHING_OK = 0, 
		LAUNCHING_GAME_INFO_FAIL, 
		LAUNCHING_CLIENT_VERSION_FAIL, 
		LAUNCHING_CLIENT_LATEST_VERSION_EXIST, 
		/// <summary>
		/// From LAUNCHING_HANGAME_INSPECTION onward the values are explicit and not sequential.
		/// Only the first four members follow from auto-numbering, so values received from the
		/// platform must be compared against these exact numbers.
		/// </summary>
		LAUNCHING_HANGAME_INSPECTION = 4, 
		LAUNCHING_GAME_INSPECTION = 8, 
		LAUNCHING_PLATFORM_INSPECTION = 10, 
		LAUNCHING_BLOCKED_DEVICE = 91, 
		LAUNCHING_NOT_USABLE_DEVICE = 92,
		LAUNCHING_INTERNAL_ERROR = 99, 
		LAUNCHING_ACCESS_DENIED = 255
	}
	
	
	public class PromotionInfo
	{
		public int promotionId;
		//버블 텍스트
		public string bubbleText  ;
		// 프로모션 url
		public string buttonUrl;
		// 배너 이미지 port용
		public string promotionBannerPortUrl;
		// 배너 이미지 land용
		public string promotionBannerLandUrl;
		// 보상 타입
		public int typeCode;
		// 보상코드
		public string rewardCode;
		// 보상값
		public int rewardValue;



		/// <summary>
		/// Reply layout: id, bubble text, button URL, portrait banner URL, landscape banner URL,
		/// reward type code, reward code and reward value. A truncated reply leaves the rest at
		/// their defaults.
		/// </summary>
		public PromotionInfo(string promotionInfoString)
		{
			if(!GetIntValue(ref promotionId, ref promotionInfoString))
			{
				return;
			}

			if(!GetStringValue(ref bubbleText, ref promotionInfoString))
			{
				return;
			}
		
			if(!GetStringValue(ref buttonUrl, ref promotionInfoString))
			{
				return;
			}

			if(!GetStringValue(ref promotionBannerPortUrl, ref promotionInfoString))
			{
				return;
			}

			if(!GetStringValue(ref promotionBannerLandUrl, ref promotionInfoString))
			{
				return;
			}

			if(!GetIntValue(ref typeCode, ref promotionInfoString))
			{
				return;
			}

			if(!GetStringValue(ref rewardCode, ref promotionInfoString))
			{
				return;
			}

			if(!GetIntValue(ref rewardValue, ref promotionInfoString))
			{
				return;
			}



		}

	}

	public class CGPConnectInfo
	{
		public bool promotionCheck;
		public bool rewardCheck;


			
			
		/// <summary>
		/// Reply layout: two booleans, first promotionCheck and then rewardCheck. Only the exact
		/// text "true" sets either one.
		/// </summary>
		public CGPConnectInfo(string cgpConnectInfoString)
		{
			
			if(!GetBoolValue(ref promotionCheck, ref cgpConnectInfoString))
			{
				return;
			}

			if(!GetBoolValue(ref rewardCheck, ref cgpConnectInfoString))
			{
				return;
			}

		}

	}



	/// <summary>
	///  APP_STORE
	/// </summary>
	public enum StoreId : int
	{
		/// <summary>
		/// The explicit numbers identify stores in requests, so existing values must not be
		/// renumbered.
		/// </summary>
		KOREA_NHN_BILLING = 0, 
		KOREA_T_STORE = 1,
		KOREA_OLLEH_MARKET = 2, 
		KOREA_OZ_STORE = 3, 
		JAPAN_SOFTBANK_PAYMENT = 4
	}




	/// <summary>
	/// 이벤트 핸들러를 위한 인터페이스 클래스 
	/// </summary>
	public interface IResponseHander
	{
		/// <summary>
		// HSP 플러그인을 초기화한다.
		/// </summary>
		// <param name = " result "> HSP 플러그인 초기화 결과 
		// API 호출가이드 
		// - 초기화 결과 값과 초기화 상태에 따라서 적절한 후 작업을 수행해야 한다.
		// HSP 상태 값이 ONLINE인 경우 
		// - 초기화 결과 값이 true 인 경우 
		//	- 이어하기 중이면 플러그인 리줨 (HspPlugin.controller.Reseme();) 요청 후 계속 실행
		///- 이어하기 중이 아니면 계속 실행
		///- 초기화 결과 값이 false인 경우 
		//	- 오프라인으로 시작하거나, 계속 실행
		///HSP 상태가 ONLINE_FIRST_LOGIN인 경우 
		///- 초기화 결과 값이 true 인 경우 
		//	- 이어하기 중이면 플러그인 리줨 (HspPlugin.controller.Reseme();)요청 후 계속 실행 
		///	- 이어하기 중이 아니면 계속 실행
		/// - 초기화 결과 값이 false인 경우 
		//	- 오프라인으로 시작하거나, 계속 실행
		/// HSP 상태가 OFFLINE인 경우 
		///- 오프라인으로 실행
		/// HSP 상태가 LAUNCHING_SERVER_FAIL인 경우 
		/// - 초기화 시도하지 않았을 것으로 HspPlugin.resHandler.InitializeRes 호출되지 않으니 아래 사항에 따라서 분기해 처리
		/// - 로그인 throw NomadException(50000) 경우 오프라인으로 실행 또는 재로그인 유도
		/// - 로그인 throw NomadException(50001) 경우 오프라인으로 실행 또는 재로그인 유도
		///- 로그인 throw NomadException(50007) 경우 이어하기 취소 또는 로그인후 이어하기
		///- 로그인 성공 후 launching에서 오류가 발생하는 경우 NomadStatus의 launchStatus와 HspPlugin.LaunchingState의 경우를 보고 처리
		/// HSP 상태가 SUSPENDED인 경우 
		/// HSP 플러그인이 정상적으로 초기화된 상태로 플러그인 사용을 위해 HSP 플러그인을 Rumeme 한다
		/// HSP 상태가 기타 경우 
		/// - 초기화 시도하지 않았을 것으로 HspPlugin.resHandler.InitializeRes 호출되지 않으니 아래 사항에 따라서 분기해 처리
		/// - 로그인 throw NomadException(50000) 경우 오프라인으로 실행 또는 재로그인 유도 
		/// - 로그인 throw NomadException(50001) 경우 오프라인으로 실행 또는 재로그인 유도
		///- 로그인 throw NomadException(50007) 경우 이어하기 취소 또는 로그인후 이어하기

		void InitializeRes(bool result);

		/// <summary>
		// HSP 플러그인 resume 응답 Callback 함수.
		/// </summary>
		/// <param name="status"> resume HSP 플러그인 요청 결과. 0일 경우 정상</param>
		/// API 호출 가이드 
		/// - 정상인 경우 
		/// - 다른 API호출에 대한 Response가 HspPlugin.UserState의 hspState값이 LAUNCHING_SERVER_FAIL인 경우
		/// - 서비스 런칭 참조
		/// HspPlugin.LaunchingState.LAUNCHING_CLIENT_LATEST_VERSION_EXIST HSP사에 클라이언트 강제 패치 유도 
		// HspPlugin.LaunchingState.LAUNCHING_GAME_INSPECTION HSP사에 클라이언트에서 서비스 점검 공지 유도
		// HspPlugin.LaunchingState.LAUNCHING_PLATFORM_INSPECTION 네이버 앱스토어 클라이언트에 플랫폼 점검 공지 유도
		// 이외 HspPlugin.LaunchingState의 상태는 일정시간 후 재시도 유도
		// 네트워크, 클라 버전 오류, 사이로스 오류, 알 수 없는 오류인 경우 재시도 유도 프레임 워크 개발 필요시 외부 에러내용 참고  LauncingState 참고
		void ResumeRes(int status);			
		/// <summary>
		// HSP 플러그인 suspend 응답 Callback 함수.
		/// </summary>
		/// <param name="status"> suspend HSP 플러그인 요청 결과. 0일 경우 정상</param>
		/// API 호출 가이드 
		/// - 정상인 경우 
		/// - 다른 API호출에 대한 Response가 HspPlugin.UserState의 hspState값이 LAUNCHING_SERVER_FAIL인 경우
		/// - 서비스 런칭 참조
		/// HspPlugin.LaunchingState.LAUNCHING_CLIENT_LATEST_VERSION_EXIST HSP사에 클라이언트 강제 패치 유도 
		// HspPlugin.LaunchingState.LAUNCHING_GAME_INSPECTION HSP사에 클라이언트에서 서비스 점검 공지 유도
		// HspPlugin.LaunchingState.LAUNCHING_PLATFORM_INSPECTION 네이버 앱스토어 클라이언트에 플랫폼 점검 공지 유도 
		// 이외 HspPlugin.LaunchingState의 상태는 일정시간 후 재시도 유도 
		// 네트워크, 클라 버전 오류, 사이로스 오류, 알 수 없는 오류인 경우 재시도 유도 프레임 워크 개발 필요시 외부 에러내용 참고  LauncingState 참고
		void SuspendRes(int status);
		/// <summary>
		// 랭킹 스코어 등록 응답 Callback 함수 
		/// </summary>
		// <param name = "status"> 요청 결과 값 정상 적용 결과는 HSP 정책에 따름 (단일 게임 시즌1에서는 )</param>
		void PostRankingScoreRes(int status);  

		/// <summary>
		// 업적 달성 응답 Callback 함수
		/// </summary>
		// <param name = "status"> 요청 결과 값 정상 적용 결과는 HSP 정책에 따름 (단일 게임 시즌1에서는 ) 
		// </param>
		void UnlockAchievementRes(int status); 

		/// <summary>
		// 유저의 게임 패킷 송신 응답 Callback 함수
		/// </summary>
		// <param name = "status"> 요청 결과 값 정상 적용 결과는 HSP 정책에 따름 </param>
		void SendPacketRes(int status);
		/// <summary>
		// 인맥 리스트 등록 응답 Callback 함수 
		/// </summary>
		// <param name = "status"> 요청 결과 값 </param>
		// <param name = "userInfoList"> 인맥 정보 리스트 </param>
		void AddUserListToRelationsRes(int status, UserInfo[] userInfoList);

		/// <summary>
		// 유저의 게임 패킷을 수신 callback 함수  
		/// </summary>
		/// <param name="memberNo">유저 회원 Id</param>
		/// <param name="gameNo">게임 넘버</param>
		/// <param name="type">패킷 타입</param>
		/// <param name="message">전달 메시지</param>

		void ReceivePacket(long memberNo, int gameNo, int type, string message);

		/// <summary>
		// 푸쉬 디바이스 토큰 등록 응답 Callback함수 
		/// status
		// API 요청 실행 시 발생하는 오류 코드 
		// 98 : Android “C2DM_MESSAGE_REGISTRATIAION_ID”값 유효하지 않음 
		// 0 : 정상 처리 
		// API 호출가이드 
		// Android 업데이트 또는 OS 버전이 올라갈 경우 해당 API를 호출해야 한다.
		/// </summary>
		void RegisterDeviceTokenRes(int status);  


		/// <summary>
		/// 런칭서버 정보 획득 응답 Callback 함수
		/// </summary>
		/// <param name="status">API 요청 실행 시 발생하는 오류 코드 
		// 0 : 정상 처리 
		// API 호출가이드 - 단말에서 호출한 launching 서버 도메인 재호출
		/// </param>
		/// <param name="launchingServerInfoMap">string에서 string으로 맵핑되는 런칭 서버 정보 </param>
        void GetLaunchingServerInfoMapRes(int status, Dictionary<string,string> launchingServerInfoMap);

		/// <summary>
		// Error 페이지 URL 획득 응답 Callback 함수 
		/// </summary>
		// <param name = "status"> API 요청 실행 시 발생하는 오류 코드,
		// 0 : 정상 처리 
		// API 호출 가이드 
		// 정상적인 방법으로 가져오지 못하는 경우(타임아웃, 네트워크 장애 등)이면 
		//기본으로 단말에서 준비한 에러페이지를 사용토록한다.
		// </param>
		void GetErrorPageUrlRes(int status, string errorPageUrl);
		/// <summary>
		// 업적 정보 목록 획득 응답 Callback 함수
		/// </summary>
		// <param name ="status"> 응답에 대한 처리 상황</param>
		// <param name = "achieveInfoList"> 업적 정보 폴래스 </param>		
		// API 호출가이드 
		// 100% 달성에 대한 데이터를 목록 크기로 포함한다.
		void GetAchieveInfoListRes(int status, AchieveInfo[] achieveInfoList);

		/// <summary>
		/// 유저 업적목록 유무 체크 응답 Callback 함수
		/// </summary>
		/// <param name="status">응답에 대한 처리상황 포함된 값들만 true이고 나머지는 false이다.</param>
		/// <param name="achieveList">유저가 보유한 업적 내역을  리스트에 포함된 Achive에 대해 보유하고있피면 true 그렇지 않으면 false이다.</param>
		void CheckAchieveListRes(int status, bool[] achieveList);
		
		/// <summary>
		/// 유저 총 업적 획득 점수 획득 응답  callback 함수
		/// </summary>
		/// <param name="status">응답에 대한 처리 상황</param>
		/// <param name="achieveTotalScore">업적 획득 총 점수</param>
		void GetAchieveTotalPointRes(int status, int achieveTotalScore);

		/// <summary>
		/// 랭킹 정보 리스트 획득 응답 callback 함수
		/// </summary>
		/// <param name="status">응답에 대한 처리 상황</param>
		/// <param name="repRankingFactor">유저에 대한 대표 랭킹 구분 값</param>
		/// <param name="repRankingName">유저의 대표 ㄹ낭킹 이름</param>
		/// <param name="rankingInfoList">랭킹 정보 클래스</param>
		void GetRankingInfoListRes(int status, int repRankingFactor, string repRankingName, RankingInfo[] rankingInfoList);
		/// <summary>
		/// 랭킹 점수 리스트 획득 응답 callback 함수
		/// </summary>
		/// <param name="status">응답에 대한 처리 상황</param>
		/// <param name="rankingScoreList">랭킹 스코어 클래스</param>
		void GetRankingScoreListRes(int status, RankingScore[] rankingScoreList);

		/// <summary>
		/// 랭킹 정보 획득
		/// </summary>
		/// <param name="status">응답에 대한 처리 상황</param>
		/// <param name="rankUserList">랭킹 리스트 클래스</param>
		void GetRankingTableRes(int status, RankingUser[] rankUserList);
		/// <summary>
		/// 인맥 정보 리스트 가져오기 응답 callback 함수
		/// </summary>
		/// <param name="status">응답에 대한 처리 상황</param>
		/// <param name="userInfoList">인맥 리스트 클래스</param>
		void GetRelationsRes(int status, UserInfo[] userInfoList);

		/// <summary>
		/// 유저 프로필 가져오기 응답 callback 함수
		/// </summary>
		/// <param name="status">응답에 대한 처리 상황</param>
		/// <param name="userProfile">유저 프로필 클래스</param>
		void GetUserProfileRes(int status, UserProfile userProfile);

		/// <summary>
		/// 유저의 게임 데이터 로드 응답 callback 함수
		/// </summary>
		/// <param name="status">응답에 대한 처리 상황</param>
		/// <param name="gameUserData">유저의 게임 데이터</param>
		void GetGameUserDataRes(int status, string gameUserData);

		/// <summary>
		/// 유저의 게임 데이터 저장 응답 callback 함수
		/// </summary>
		/// <param name="status">응답에 대한 처리 상황</param>
		void SetGameUserDataRes(int status);

		/// <summary>
		/// 새로운 메세지 개수 요청 응답 callback 함수
		/// </summary>
		/// <param name="status">응답에 대한 처리 상황</param>
		/// <param name="meessageCount">새로온 메세지 개수</param>
        void GetNewMessageCountRes(int status, int meessageCount);

		/// <summary>
		/// 새로운 경고 개수 요청 응답 Callback 함수
		/// </summary>
		/// <param name="status">응답에 대한 처리 상황</param> 
		/// <param name="noticeCount">새로운 경고의 개수</param>
		void GetNewNoticeCountRes(int status, int noticeCount);

		/// <summary>
		/// 플레이한 게임이 있는 친구 리스트 요청 응답  Callback 함수
		/// </summary>
		/// <param name="status">응답에 대한 처리 상황</param>
		/// <param name="memberNoList">리스트</param>
		void GetFriendListPlayedGameRes(int status, long[] memberNoList);

		/// <summary>
		/// 가족 목록 확인 요청 응답 Callback 함수
		/// forwardRelationType를 확인하여 팔로잉 목록에 쌍방향 관계를 확인할 수 있다. 친구
		/// 응답 값에 대한 정리는 다음 표를 참조
		/// forward	backward	의미
		/// 0	0	AWAY
		/// 1	2	하트세움
		/// 3	3	쌍방 팔로잉
		/// </summary>
		/// <param name="status">응답에 대한 처리 상황</param>
		/// <param name="forwardRelationType">내가 상대방에게 보낸 요청 (1 차단, 4 팔로잉 )</param>
        /// <param name="backwardRelationType">상대방이 나한테 보낸 요청(2 친구, 3 팔로잉)</param>
        void GetUserMutualRelationRes(int status, int forwardRelationType, int backwardRelationType);

		/// <summary>
		/// 프로모션 X 결제 정보 Request
		/// </summary>
		/// <param name="status">오류 상태 정보</param>
		/// <param name="cgpConnectInfo">(1) HSP - CGP 연동 프로모션 정보 (2) HSP - CGP 연동 보상 지급 여부 정보</param>
		void RequestPromotionRes(int status, CGPConnectInfo cgpConnectInfo);
		void RequestSingleGameRewardCompletedRes(int status);


        /// <summary>
        /// HSP 인앱 결제 요청 응답 Callback 함수
        /// </summary>
        /// <param name="status">컨텐츠 제공사에서 성공적으로 처리 되었다고 전송되어질때 (errorcode:0), HSP에서 결제 완료 후 아이템의 제공이 어려운 업무처리 환경일때 (417) 업무처리실패로 결제취소예약(errorcode:-1602). (HSP 업무처리실패 : 업무 처리 실패로 처리되었을 경우)
        /// hangame id로 맵핑이 되어 있지 않거나, hanime id의 글자 제재가 내려져 있을경우 (errorcode:-1601) (HSP 제재 및 기타 업무처리 예외사건 : 예외사항으로 인한 차단 사항에 대해서 결제 취소 될 경우에 전달되어지는 상태값)
        /// 회원제재, 로그인 실패, 로그인 세션이 끊어졌을 경우, HSP 서버와 컨텐츠 서버간의 문제로 인하여 리턴값을 받지 못할 경우. (errorcode:-1603) ( 로그인 세션오류가 발생 되었을 경우)
        /// 구매에 실패 (HSP 구매 실패 : 구매 실패로 HSP에 의하여 에러 처리되었을 경우)
        /// 이어하기 유도
        /// </param>
        /// API 호출 가이드 모든 오류 상황 API 호출가이드에 대해서 상세 기술
		void PurchaseRes(int status);

		/// <summary>
        /// HSP 인앱 결제 요청 응답 Callback 함수
		/// </summary>
		/// <param name="status">요청에 대한 처리 상황 원격서버 오류 발생시 -1601,</param>
		/// <param name="itemIdList">
		/// 반환값이 없을 경우 Array[0] 반환 (HSP 미 지급건이 없을때 반환. Array[0] 반환)
		/// 반환값 사용법: 
		/// 		- 반환값이 HSP 미 지급건이 없는 경우 : arrary[0]로 리턴이 옵니다.
		///			- 반환값이 1건 이상의 HSP 미 지급건이 존재 하는 경우 : array[0] = “{ItemID1}” , array[1] = “{ItemID2}”
		///			- 넘어오는 ItemID는 ‘반 {} 기호’를 떼고 처리해 주시면 됩니다.		
		/// </param>
		void RequestUndeliveredProductsRes(int status, string[] itemIdList);

		/// <summary>
		/// HSP 미지급건 잔존 체크 응답 Callback 함수
		/// </summary>
		/// <param name="status">응답에 대한 처리 상황</param>
		/// <param name="remain">미 지급건 잔존 개수를 체크 한다</param>
		void CheckUndeliveredProductsRes(int status, int remain);
	}
		
	/// <summary>
	/// HSP의 UI상태에 대한 Callback 을 처리하기 위한 인터페이스 클래스
	/// </summary>
	public interface IUINotificationHandler
	{
		/// <summary>
		/// 로그인 시점에 발생하는 callback
		/// </summary>
		/// <param name="ticket">Nmemberno 를 획득하기 위한 티켓</param>
        void OnLogin(string ticket);

		/// <summary>
		/// 로그인 실패 시점에 발생하는 callback
		/// </summary>
		void OnLoginFailed();

		/// <summary>
		/// 로그아웃에 직전에 발생하는 callback 
		/// hspState가 OFFLINE이 되면 reject상태가 되며 이후 Nomad.reject를 호출하여 완전히 로그아웃시킨다.
		/// </summary>
		void BeforeLogout();

		/// <summary>
		/// 닉네임 변경에 발생하는 callback 
		/// </summary>
		/// <param name="nickName">변경된 닉네임</param>
	    void OnChangedNickName(string nickName);

		/// <summary>
		/// 사진 변경에 발생하는 callback
		/// </summary>
		/// <param name="photoNo"></param>
		void OnChangedPhoto(int photoNo);

		/// <summary>
		/// 오늘의 한마디 변경이 발생하는 callback
		/// </summary>
		/// <param name="todaysword"></param>
        void OnChangedTodaysWord(string todaysword);

		/// <summary>
		/// UI 종료에 대한 callback 
		/// </summary>
		void OnClose();

		/// <summary>
		/// ui에서 사용자에 대한 상호 작용이 이루어 졌을 때 발생 하는 callback 
		/// </summary>
        void OnUserInteraction();

		/// <summary>
		/// device reset 직전 발생하는 callback 
		/// </summary>
		void BeforeDeviceReset();
		void OnMappingHangameId();
		void OnShow();
	}
}
