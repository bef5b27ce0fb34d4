namespace _Scripts.CsvData
{
	/// <summary>
	/// Movement and hit tuning per actor CSV
	/// </summary>
	public class RoleAttri
	{
		/// <summary>
		/// ID
		/// </summary>
		public int id;
		/// <summary>
		/// Light knock-back speed
		/// </summary>
		public float m_LightHitStr;
		/// <summary>
		/// Heavy knock-back speed
		/// </summary>
		public float m_HeavyHitStr;
		/// <summary>
		/// Run speed
		/// </summary>
		public float m_MaxSpeed;
		/// <summary>
		/// Run speed with the ball
		/// </summary>
		public float m_MaxSpeedWithBall;
		/// <summary>
		/// Turn speed, slow
		/// </summary>
		public float m_TurnSpeedMin;
		/// <summary>
		/// Turn speed, fast
		/// </summary>
		public float m_TurnSpeedMax;
		/// <summary>
		/// Turn speed with the ball
		/// </summary>
		public float m_TurnSpeedWithBall;
		/// <summary>
		/// Deceleration
		/// </summary>
		public float m_Decel;
		/// <summary>
		/// Acceleration
		/// </summary>
		public float m_Accel;
		/// <summary>
		/// Acceleration with the ball
		/// </summary>
		public float m_AccelWithBall;
		/// <summary>
		/// Seconds knocked back
		/// </summary>
		public float m_HitTime;
		/// <summary>
		/// Seconds knocked out
		/// </summary>
		public float m_HitFlyTime;
		/// <summary>
		/// Dodge seconds
		/// </summary>
		public float m_DodgeTime;
		/// <summary>
		/// Speed below which the actor idles
		/// </summary>
		public float m_IdleSpeed;
		/// <summary>
		/// Speed above which the actor sprints
		/// </summary>
		public float m_SprintSpeed;
	}
}
