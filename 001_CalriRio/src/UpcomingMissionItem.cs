/*
 * Holds an upcoming entry's expiry time only. The remaining time is recomputed from now on every
 * read, and the entry counts as expired once that reaches zero or below.
 */
using System;

public class UpcomingMissionItem : BaseItem
{
	public DateTime expirationDateTime { get; private set; }
	
	public TimeSpan timeSpan
	{
		get
		{
			return DateTimeUtils.GetTimeSpanFromNow(expirationDateTime);
		}
	}
	
	public bool hasExpired
	{
		get
		{
			return timeSpan.TotalSeconds <= 0;
		}
	}

	public UpcomingMissionItem(DateTime expirationDateTime)
	{
		SetDateTime(expirationDateTime);
	}

	public void SetDateTime(DateTime expirationDateTime)
	{
		this.expirationDateTime = expirationDateTime;
	}

	public override string ToString()
	{
		return string.Format ("[UpcomingMissionItem: expirationDateTime={0}]", expirationDateTime);
	}
}
