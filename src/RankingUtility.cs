/*
 * Wraps Unity's Social API with Google Play Games as the backing platform. After a successful
 * Auth, or after a score report, it loads the leaderboard named by Define.RANKING_ID and passes
 * the local user's rank to CallbackRanking. _IsSucceed records a successful sign-in and gates both
 * showing the leaderboard and reporting scores.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System;

//=================================================================================
// ランキングUtility
//=================================================================================
public class RankingUtility {
  
	//---------------------------------------
	// ランキング情報取得時のコールバック
	//---------------------------------------
	public static Action<int> CallbackRanking { get; set; } 
	
	/// <summary>
	/// Set only on a successful sign-in and never reset; after a failure, later ShowLeaderboardUI
	/// calls try Auth again.
	/// </summary>
	static bool _IsSucceed = false;
	
	//---------------------------------------
	// 認証
	//---------------------------------------
  public static void Auth() {
    // Activate makes Google Play Games the platform behind Social, so it has to run before
    // localUser.Authenticate.
    GooglePlayGames.PlayGamesPlatform.Activate();
    Social.localUser.Authenticate ( 
      ( bool success ) => {
      
        if ( success == true ) {
          // 認証成功
          _IsSucceed = true;
        
          // スコア取得
          // スコアはコールバックから取る
          ILeaderboard lb = Social.CreateLeaderboard();
          lb.id = Define.RANKING_ID;
			    lb.LoadScores ( ( bool result ) => {
            if(CallbackRanking != null && lb.localUserScore != null) {
              // Callback is not run when sign-in fails or the user has no score.
              CallbackRanking(lb.localUserScore.rank);
            }
			    });
          
        }
      }
    );
  }

	//---------------------------------------
	// ランキング画面表示
	//---------------------------------------
	public static void ShowLeaderboardUI() {
    // When not signed in, this only starts Auth and does not show the leaderboard, so a second
    // call is needed once sign-in succeeds.
    if(_IsSucceed == true) {
      // レポートテーブル
      Social.ShowLeaderboardUI(); 
    }
    else {
      // 認証していないかったらここで実施
      Auth();
    }
	}

	//---------------------------------------
	// ランキング登録
	// score : 登録スコア
	//---------------------------------------
  public static void ReportScore(long score) {
    // Without a sign-in, the score is dropped and nothing is reported.
    if(_IsSucceed == true) {
      Social.ReportScore(score, Define.RANKING_ID, (bool success) =>{
        // スコア取得
        // スコアはコールバックから取る
        ILeaderboard lb = Social.CreateLeaderboard();
        lb.id = Define.RANKING_ID;
        // The leaderboard is reloaded whatever the report's success flag was.
        lb.LoadScores((bool result)=>{
          if(CallbackRanking != null && lb.localUserScore != null) {
            CallbackRanking(lb.localUserScore.rank);
          }
        });
      });
    }
  }
	
}
