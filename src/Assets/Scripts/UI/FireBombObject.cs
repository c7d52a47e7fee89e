/*
 * Animates a thrown bomb that bounces forward and then explodes. Init must run before the first
 * Update, since it takes the start position, the forward speed and a random arc height, all scaled
 * by the field size. Update advances a 0.6-second hop scaled by the game speed and halves the
 * height after each hop. The hop that ends with SpringCount at 1 plays the blast effect, calls
 * DM.FireBomb and deactivates the object. Shoot is a separate coroutine that moves the object to a
 * fixed world point over a given time.
 */
using UnityEngine;
using System.Collections;

public class FireBombObject : MonoBehaviour
{
	float fRand = 0.5f;
	public UISprite mCoinSprite;
	public Transform m_transform;
	float mMovingTime;
	public Vector2 DirectionValue;
	bool Complete;
	public float m_fGold;
	public bool AchievementFlag;
	bool m_bMagicStoneFlag;
	float getPosition;
	float getPositionY;
	float mCompletePercent;
	private DataManager DM;

	private Vector3 FixedPos;

	/// <summary>
	/// Horizontal speed in local units per scaled second, reduced by 100 each scaled second while
	/// it is not negative.
	/// </summary>
	private float ForwardVelocity;
	private float mHeight;
	private float AccRotate;
	/// <summary>
	/// Spin in degrees per frame. It is not time-scaled, so the spin rate follows the frame rate.
	/// </summary>
	private float CoinRoateVelocity;
	
	private void Awake()
	{
		DM = DataManager.instance;
	}
	
	public void Init()
	{
		m_transform = transform;
		mMovingTime = 0;
		Complete = false;
		mCompletePercent = 0;
		FixedPos = m_transform.localPosition;
		
		FixedTickMoveX = (10 * Util.instance.getFieldSize());
		ForwardVelocity = 300 * Util.instance.getFieldSize();
		
		mHeight = UnityEngine.Random.Range(150.0f, 200.0f) * Util.instance.getFieldSize();
		
		CoinRoateVelocity = 8;
	}
	
	
	
	

	float X;
	float FixedTickMoveX;
	float CommonDeltaTime;
	int SpringCount;
	
	bool gg;
	void Update()
	{
		if(Complete)
		{
			return;
		}
		
		
		
		CommonDeltaTime = Time.deltaTime * DM.GameSpeed;
		
		
		
		mMovingTime += CommonDeltaTime;
		mCompletePercent = mMovingTime / 0.6f;
		
		
	
		
		
		// Each hop that finishes resets the timer and halves the height, so with a height of 180
		// the next hop rises 90. Starting from a SpringCount of 0, the second hop to finish is the
		// one that explodes.
		if(mCompletePercent >= 1)
		{
			mMovingTime = 0;
			mHeight /= 2;
			if(SpringCount == 1)
			{
				Complete = true;
				EffectManager.instance.Play(DefineEnum.EffectType.BombEffect, new Vector3(transform.position.x, transform.position.y + 0.2f, transform.position.z), new Vector3(50f, 50f, 50f), 1f);
				DM.FireBomb();

				this.gameObject.SetActive(false);
			}
			else
			{
				SpringCount++;
			}
		}
		
		if(ForwardVelocity >= 0)
		{
			ForwardVelocity -= (100 * CommonDeltaTime);
		}
		
		double d = Util.instance.GetSin(180, mCompletePercent, mHeight);
		
		
		AccRotate -= CoinRoateVelocity;
		
		// X builds up from the velocity, while Y is the sine offset from the fixed start height,
		// so every hop lands back on the starting Y.
		m_transform.localPosition = new Vector3(m_transform.localPosition.x + (ForwardVelocity * CommonDeltaTime), FixedPos.y + (float)d, 0);
		
		this.transform.localRotation = Quaternion.Euler(0, 0, AccRotate);
	}
	
	
	/// <summary>
	/// Unlike the fireball, the target is fixed and world positions are used. Once progress reaches
	/// 1, the object is placed exactly on ArrivalPos and the coroutine ends.
	/// </summary>
	public IEnumerator Shoot(float CompleteTime, Vector3 ArrivalPos)
	{
		float m_dMovingTime = 0;
		
		Vector3 StartLocation = Util.instance.UnityToUserPosition(transform.position);
		Vector3 Gap = Vector3.zero;
		
		
		float StartTime = 0;
		float percent = 0;
		
		Vector3 acc = Vector3.zero;
		Vector3 accelRate = Vector3.zero;

		float fRand = UnityEngine.Random.Range(1f, 3f);

		while(true)
		{
			StartTime += Time.deltaTime * DataManager.instance.GameSpeed;
			
			percent = StartTime / CompleteTime;
			
			if (percent > 1) 
			{
				m_dMovingTime = 60;
			}
			else
			{
				m_dMovingTime = percent * 60;
			}

			if(percent >= 1)
			{
				transform.position = ArrivalPos;
				break;
			}
			
			Gap = Util.instance.UnityToUserPosition(new Vector3(ArrivalPos.x, ArrivalPos.y , 0)) - StartLocation;
			
			
			acc.x = Mathf.Pow(accelRate.x, m_dMovingTime);
			accelRate.x = Util.instance.getAccelRate(Mathf.Abs(Gap.x), 1.0f);
			acc.x = Gap.x > 0 ? acc.x : acc.x * -1.0f;
			
			
			acc.y = Mathf.Pow(accelRate.y, m_dMovingTime);
			accelRate.y = Util.instance.getAccelRate(Mathf.Abs(Gap.y), 1.0f);
			acc.y = Gap.y > 0 ? acc.y : acc.y * -1.0f;
			
			transform.position = Util.instance.UserToUnityPosition(new Vector3(StartLocation.x + acc.x, StartLocation.y + acc.y, StartLocation.z));
			
			yield return null;


			
		}
		
		
	}
}
