/*
 * Adds a draggable on-screen window for reading, writing and saving one achievement through
 * Achievements by its ID, and logs every achievementUpdated event while alive. Field values are
 * typed as text and parsed only when Write is pressed.
 */
using UnityEngine;

public class AchievementsTester : MonoBehaviour
{
	public string id;
	public string progres;
	public string completed;
	public string message;
	/// <summary>
	/// Window rectangle, also updated as GUI.DragWindow moves the window.
	/// </summary>
	public Rect position = new Rect(10, 10, 300, 100);

	private void Reset()
	{
		// Reset runs when the component is added or reset in the editor; it renames the
		// GameObject.
		name = "AchievementTester";
	}

	private void Awake()
	{
		// Subscribed in Awake and removed in OnDestroy, so the static event holds no handler for a
		// destroyed tester.
		Achievements.achievementUpdated += AchievementUpdateHandler;
	}

	private void OnDestroy()
	{
		Achievements.achievementUpdated -= AchievementUpdateHandler;
	}

	private void AchievementUpdateHandler(LocalAchievement achievement)
	{
		Debug.Log(string.Format("AchievementUpdated event - id:{0} progres:{1} completed:{2}", achievement.id, achievement.progress, achievement.completed), this);
	}

	private void OnGUI()
	{
		// Window ID 0; DrawWindow builds its contents each GUI pass.
		GUI.Window(0, position, DrawWindow, "AchievementTester");
	}

	private void DrawWindow(int id)
	{
		GUILayout.BeginHorizontal();
		GUILayout.Label("id");
		this.id = GUILayout.TextField(this.id);
		GUILayout.Label("progres");
		progres = GUILayout.TextField(progres);
		GUILayout.Label("completed");
		completed = GUILayout.TextField(completed);
		GUILayout.EndHorizontal();

		GUILayout.Label(message);

		GUILayout.BeginHorizontal();
		if (GUILayout.Button("Read"))
		{
			Read();
		}
		if (GUILayout.Button("Write"))
		{
			Write();
		}
		if (GUILayout.Button("Save"))
		{
			Save();
		}
		GUILayout.EndHorizontal();

		GUI.DragWindow();
	}

	private void Read()
	{
		LocalAchievement achievement = Achievements.LoadAchievement(id);
		progres = achievement.progress.ToString();
		// completed shows "True" once the stored progress is 100 or more.
		completed = achievement.completed.ToString();

		message = "achievement read";
	}

	private void Write()
	{
		float parsedProgres;
		bool parsedCompleted;

		// Both text fields must parse, or the write stops with an error message and nothing is
		// stored.
		if (!float.TryParse(progres, out parsedProgres))
		{
			message = "error: invalid parameter: progres";
			return;
		}

		if (!bool.TryParse(completed, out parsedCompleted))
		{
			message = "error: invalid parameter: completed";
			return;
		}
    
		// The achievement is built from the id and the parsed progress only.
		LocalAchievement achievement = new LocalAchievement(id, parsedProgres);
		// Goes through the change check, so writing an unchanged value raises no event.
		Achievements.UpdateAchievement(achievement);

		message = "achievement updated";
	}

	private void Save()
	{
		Achievements.SaveAchievements();
	}
}
