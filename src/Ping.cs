/*
 * Every two seconds a coroutine rechecks the connection state. Only when the state differs from
 * the last one seen does it call the show effect for low speed or the hide effect for high speed.
 */
using UnityEngine;

using System.Collections;

public class Ping : MonoBehaviour
{
	private AccessSpeed InternetStt = AccessSpeed.UNKNOW;
	private AccessSpeed InternetLastStt = AccessSpeed.UNKNOW;
	[SerializeField]
	private int pingThreshold;

	private const int waitTime = 2;

	int ping;

	/// <summary>
	/// Keeps Update from starting a second coroutine while one is still waiting.
	/// </summary>
	bool isProcess = false;

	// Update is called once per frame
	void Update()
	{
		if (!isProcess)
		{
			isProcess = true;
			StartCoroutine(UpdateState());
		}
	}

	IEnumerator UpdateState()
	{
		yield return new WaitForSeconds(waitTime);
		CheckState();

		if (InternetStt != InternetLastStt)
		{
			switch (InternetStt)
			{
				case AccessSpeed.LOW:
					ShowEffect();
					break;
				case AccessSpeed.HIGH:
					HideEffect();
					break;
				case AccessSpeed.UNKNOW:
					break;
			}

			InternetLastStt = InternetStt;
		}

		isProcess = false;
	}

	void CheckState()
	{
	}

	void ShowEffect()
	{
	}
	void HideEffect()
	{
	}
}
