/*
 * Sends Unity Analytics custom events for screen visits, tutorial and match outcomes, chip counts,
 * button clicks and per-match bet patterns. Each public method builds a fresh parameter dictionary
 * and passes it with an event name to Analytics.CustomEvent. Nothing is stored between calls, so
 * the methods can be called in any order and any number of times. The screen methods share the
 * event name "ScreenLog" and differ only in which key carries the value 1, so screens are told
 * apart by parameter key rather than by event name.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

/// <summary>
/// Holds no fields, so the component's instance state never changes what a Log method sends.
/// </summary>
public class AnalyticsManager : MonoBehaviour
{
  /// <summary>
  /// Unity calls Start and Update, but both bodies are empty, so an event is sent only when another
  /// script calls one of the Log methods.
  /// </summary>
  void Start()
  {

  }


  void Update()
  {

  }

  public void LogWelcomeScreen()
  {
    // Every screen method uses this same event name; the dictionary key added below is what
    // identifies the screen.
    string eventName = "ScreenLog";

    var data = new Dictionary<string, object>();
    // The value 1 marks a single visit to the screen, so repeated visits show up as repeated
    // events.
    data.Add("Welcome", 1);

    Analytics.CustomEvent(eventName, data);
  }

  public void LogChooseHatScreen()
  {
    string eventName = "ScreenLog";

    var data = new Dictionary<string, object>();
    data.Add("ChooseHat", 1);

    Analytics.CustomEvent(eventName, data);
  }

  public void LogMainMenu()
  {
    string eventName = "ScreenLog";

    var data = new Dictionary<string, object>();
    data.Add("MainMenu", 1);

    Analytics.CustomEvent(eventName, data);
  }

  public void LogTutorials()
  {
    string eventName = "ScreenLog";

    var data = new Dictionary<string, object>();
    data.Add("Tutorials", 1);

    Analytics.CustomEvent(eventName, data);
  }

  public void LogFindingOpponent()
  {
    string eventName = "ScreenLog";

    var data = new Dictionary<string, object>();
    data.Add("FindingOpponent", 1);

    Analytics.CustomEvent(eventName, data);
  }

  public void LogGameScreen()
  {
    string eventName = "ScreenLog";

    var data = new Dictionary<string, object>();
    data.Add("GameScreen", 1);

    Analytics.CustomEvent(eventName, data);
  }

  public void LogResultScreen()
  {
    string eventName = "ScreenLog";

    var data = new Dictionary<string, object>();
    data.Add("ResultScreen", 1);

    Analytics.CustomEvent(eventName, data);
  }

  public void LogTutorialsCompleted()
  {
    // Here the event name and the parameter key are the same string, a pattern shared by most of
    // the non-screen methods.
    string eventName = "TutorialsCompleted";

    var data = new Dictionary<string, object>();
    data.Add("TutorialsCompleted", 1);

    Analytics.CustomEvent(eventName, data);
  }

  public void LogTutorialWon()
  {
    // The event name is plural although the method name is singular, so reports list this under
    // "TutorialsWon".
    string eventName = "TutorialsWon";

    var data = new Dictionary<string, object>();
    data.Add("TutorialsWon", 1);

    Analytics.CustomEvent(eventName, data);
  }

  public void LogTutorialLost()
  {
    string eventName = "TutorialsLost";

    var data = new Dictionary<string, object>();
    data.Add("TutorialsLost", 1);

    Analytics.CustomEvent(eventName, data);
  }

  public void LogMatchNumber(int num)
  {
    string eventName = "MatchNumber";

    var data = new Dictionary<string, object>();
    // The caller's number is sent unchanged, with no range check, so zero or negative values pass
    // straight through.
    data.Add("MatchNumber", num);

    Analytics.CustomEvent(eventName, data);
  }

  public void LogMatchesWon(int num)
  {
    string eventName = "MatchesWon";

    var data = new Dictionary<string, object>();
    data.Add("MatchesWon", num);

    Analytics.CustomEvent(eventName, data);
  }

  public void LogMatchesLost(int num)
  {
    string eventName = "MatchesLost";

    var data = new Dictionary<string, object>();
    data.Add("MatchesLost", num);

    Analytics.CustomEvent(eventName, data);
  }

  public void LogMatchWon()
  {
    string eventName = "MatchWon";

    var data = new Dictionary<string, object>();
    // Sends a fixed 1 per win, whereas LogMatchesWon sends a total supplied by the caller.
    data.Add("MatchWon", 1);

    Analytics.CustomEvent(eventName, data);
  }

  public void LogMatchLost()
  {
    string eventName = "MatchLost";

    var data = new Dictionary<string, object>();
    data.Add("MatchLost", 1);

    Analytics.CustomEvent(eventName, data);
  }

  public void LogNoOfChips(int num)
  {
    string eventName = "NoOfChips";

    var data = new Dictionary<string, object>();
    data.Add("NoOfChips", num);

    Analytics.CustomEvent(eventName, data);
  }

  public void LogBetButtonClicked()
  {
    string eventName = "BetButtonClicked";

    var data = new Dictionary<string, object>();
    data.Add("BetButtonClicked", 1);

    Analytics.CustomEvent(eventName, data);
  }

  public void LogMoveButtonClicked()
  {
    string eventName = "MoveButtonClicked";

    var data = new Dictionary<string, object>();
    data.Add("MoveButtonClicked", 1);

    Analytics.CustomEvent(eventName, data);
  }

  public void LogBetNotPlaced()
  {
    string eventName = "BetNotPlaced";

    var data = new Dictionary<string, object>();
    // This key is spelled "BetNotPLaced" with a capital L, unlike the event name, so queries on
    // this parameter must use that exact spelling.
    data.Add("BetNotPLaced", 1);

    Analytics.CustomEvent(eventName, data);
  }

  public void LogMoveNotPlaced()
  {
    string eventName = "MoveNotPlaced";

    var data = new Dictionary<string, object>();
    data.Add("MoveNotPlaced", 1);

    Analytics.CustomEvent(eventName, data);
  }

  public void LogBetDraw()
  {
    string eventName = "BetDraw";

    var data = new Dictionary<string, object>();
    data.Add("BetDraw", 1);

    Analytics.CustomEvent(eventName, data);
  }

  /// <summary>
  /// Each list is flattened into one comma-separated string because it is sent as a single
  /// parameter; for example, botBets {3,5,2} becomes "3,5,2," with a trailing comma, and an empty
  /// list becomes "". A null list throws when its foreach starts, before any event is sent.
  /// </summary>
  public void LogMatchPattern(List<int> botBets, List<int> userBets, List<int> moves, int matchNumber, int matchesWon, int matchesLost)
  {
    string botBetsText = "";
    foreach (int val in botBets)
    {
      botBetsText += val + ",";
    }

    string userBetsText = "";
    foreach (int val in userBets)
    {
      userBetsText += val + ",";
    }

    string movesText = "";
    foreach (int val in moves)
    {
      movesText += val + ",";
    }

    string eventName = "MatchPattern";

    var data = new Dictionary<string, object>();
    // These keys differ from the standalone events: the counts are sent here as MatchNo, Victories
    // and Defeats.
    data.Add("MatchNo", matchNumber);
    data.Add("Victories", matchesWon);
    data.Add("Defeats", matchesLost);
    data.Add("BotBets", botBetsText);
    data.Add("UserBets", userBetsText);
    data.Add("Moves", movesText);

    Analytics.CustomEvent(eventName, data);
  }
}
