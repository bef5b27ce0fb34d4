namespace _Scripts.CsvData
{
	/// <summary>
	/// AI timing and distance tuning CSV
	/// </summary>
	public class RoleActionAttri
	{
		/// <summary>
		/// ID
		/// </summary>
		public int id;
		/// <summary>
		/// DefendShot re-think seconds
		/// </summary>
		public float m_TurnBackRetime;
		/// <summary>
		/// DefendShot ball offset, min
		/// </summary>
		public float m_BallOffMin;
		/// <summary>
		/// DefendShot ball offset, max
		/// </summary>
		public float m_BallOffMax;
		/// <summary>
		/// ToBall re-think seconds
		/// </summary>
		public float m_ToBallRetime;
		/// <summary>
		/// DefendShot end offset, min
		/// </summary>
		public float m_TouchDownOffMin;
		/// <summary>
		/// DefendShot end offset, max
		/// </summary>
		public float m_TouchDownOffMax;
		/// <summary>
		/// AttackBumpNearest re-think seconds
		/// </summary>
		public float m_ToNearRetime;
		/// <summary>
		/// Rush stop distance
		/// </summary>
		public float m_RushStopDistance;
		/// <summary>
		/// Dodge re-think seconds
		/// </summary>
		public float m_DodgeRetime;
		/// <summary>
		/// Dodge check distance
		/// </summary>
		public float m_CheckDistance;
	}
}
