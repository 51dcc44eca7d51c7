/*
 * Shows the player's name, account level and level progress in the lobby, and opens the account
 * popup on click. Initialize fills the labels and subscribes ExpModifier to experience changes,
 * and OnDestroy undoes that.
 */
using UnityEngine;

public class LobbyUserInfo : MonoBehaviour {
	public UISprite m_sprPrgs;
	public UILabel m_IDLabel;
	public UILabel m_LevelLabel;

	public void Initialize () {

		m_IDLabel.text = PlayerHeros.Player.Status.NAME.ToString();


		ExpModifier(PlayerHeros.EXP);

		// Subscribes so later experience changes refresh the bar, once however often Initialize runs.
		PlayerHeros.ExpModifier -= ExpModifier;
		PlayerHeros.ExpModifier += ExpModifier;
	}
	void OnDestroy () {
		PlayerHeros.ExpModifier -= ExpModifier;
	}
	public void ExpModifier (int exp) {

		int level = AccountLevelExpData.GetLvFromExp(exp);

		m_LevelLabel.text = level.ToString();

		AccountLevelExpInfo expTable = AccountLevelExpData.GetData(level);
		// Fraction of the level's span reached: MinExp 100, Exp 300 and exp 150 give 50/200 =
		// 0.25.
		float prgs = (float)(exp-expTable.MinExp)/(float)(expTable.Exp-expTable.MinExp);

		m_sprPrgs.fillAmount = prgs;
	}
	public void OnClick () {
		
		var popup = PopAccountInfo.Pop(null, false);
		
	}
}
