using UnityEngine;
using JsonFx.Json;

public class KiwiAOS_Igaworks : MonoBehaviour {

	private string id = string.Empty;

	public static bool isLogin = false;

	/// <summary>
	/// 클라이언트 이벤트명.
	/// </summary>
	public enum EVENT {

		/// <summary>
		/// Members number from zero in declaration order, so inserting one renumbers those after
		/// it.
		/// </summary>
		SetOfferwall, //'오퍼월' 버튼 클릭시
		CheckPoint, //'포인트 체크' 버튼 클릭.
		OpenAdpopcorn, //'팁 페이지(Ad Popcorn)' 버튼 클릭.
		ResponseReward, //보상 수령 클릭시.
		ShowPopup, //광고팝.
		FirstTimeExperience, //FTE.
		Retention, //잔존 유도.
		SetNotification, //푸시 푸시 발송 예약.
	}
}
