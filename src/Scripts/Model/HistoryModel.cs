/*
 * Holds one record with a winner side and a loser side (names, codes, icons, sex values), the
 * winner's award value, the loser's expend value, and type fields; it has no logic.
 */
using UnityEngine;

public class  HistoryModel
{
	public HistoryModel()
	{
	}
	public long id{ set; get;}

	public int type{ set; get;}

	public int mateType{ set; get;}

	public string winner_ucode{ set; get;}

	public string winner_uname{ set; get;}

	public string winner_icon_url{ set; get;}

	public int winner_icon_type{ set; get;}

	public int winner_sex{ set; get;}

	public int winner_award_value{ set; get;}

	public string loser_uname{ set; get;}

	public string loser_icon_url{ set; get;}

	public string loser_ucode{ set; get;}

	public int loser_sex;

	public int loser_icon_type{ set; get;}

	public int loser_expend_value{ set; get;}

	/// <summary>
	/// The creation date is kept as a plain string, and nothing here parses or checks its format.
	/// </summary>
	public string createDate{set;get;}
}
