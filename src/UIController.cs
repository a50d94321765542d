using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The HUD: records, progress bar, screen fade and control buttons.
/// </summary>
public class UIController : MonoBehaviour
{
	#region Variables

	public RecordsPanel recordsPanel;
	public Slider progressBar;
	public Image progressIcon;
	/// <summary>
	/// Full-screen image whose colour fades.
	/// </summary>
	public Image fadeImage;
	public GameObject controlButtons;

	private static UIController instance;

	private bool barAnimating;
	private bool barUnscaled;
	private float barFrom;
	private float barTo;
	private float barStart;
	private float barDuration;
	private float barHideTime = -1f;

	private bool fading;
	private Color fadeFrom;
	private Color fadeTarget;
	private float fadeStart;
	private float fadeDuration;

	public static UIController Instance
	{
		get
		{
			if (instance == null)
				instance = FindObjectOfType<UIController>();
			return instance;
		}
	}

	#endregion

	private void Awake()
	{
		instance = this;
	}

	private void Update()
	{
		float now = Time.unscaledTime;
		if (barAnimating)
		{
			float t = barDuration <= 0f ? 1f : ((barUnscaled ? now : Time.time) - barStart) / barDuration;
			progressBar.value = Mathf.Lerp(barFrom, barTo, t);
			if (t >= 1f)
			{
				barAnimating = false;
				barHideTime = now + 1f;
			}
		}
		else if (barHideTime >= 0f && now >= barHideTime)
		{
			barHideTime = -1f;
			progressBar.gameObject.SetActive(false);
		}
		if (fading)
		{
			float t = fadeDuration <= 0f ? 1f : (now - fadeStart) / fadeDuration;
			fadeImage.color = Color.Lerp(fadeFrom, fadeTarget, t);
			fading = t < 1f;
		}
	}

	public void UpdateRecords(int meters, int killed, int allies)
	{
		recordsPanel.Set(meters, killed, allies);
	}

	#region Progress Bar

	/// <summary>
	/// Starts the bar afresh at progress.
	/// </summary>
	public void ResetProgressBar(Sprite icon, float progress)
	{
		ShowProgress(icon, progress);
	}

	/// <summary>
	/// Shows the bar at progress and hides it hideAfter seconds later unless shown again.
	/// </summary>
	public void ShowProgress(Sprite icon, float progress, float hideAfter = 1f)
	{
		ShowBar(icon, progress);
		barHideTime = Time.unscaledTime + hideAfter;
	}

	/// <summary>
	/// Fills the bar from one value to another over duration seconds, on the unscaled clock when
	/// unscaledTime is set (e.g. while the game is paused).
	/// </summary>
	public void ShowProgressBar(Sprite icon, float from, float to, float duration, bool unscaledTime)
	{
		ShowBar(icon, from);
		barAnimating = true;
		barUnscaled = unscaledTime;
		barFrom = from;
		barTo = to;
		barDuration = duration;
		barStart = unscaledTime ? Time.unscaledTime : Time.time;
	}

	private void ShowBar(Sprite icon, float value)
	{
		barAnimating = false;
		progressBar.gameObject.SetActive(true);
		progressIcon.sprite = icon;
		progressBar.value = value;
	}

	#endregion

	/// <summary>
	/// Fades fadeImage's colour to color over duration unscaled seconds.
	/// </summary>
	public void FadeTo(Color color, float duration)
	{
		fading = true;
		fadeFrom = fadeImage.color;
		fadeTarget = color;
		fadeStart = Time.unscaledTime;
		fadeDuration = duration;
	}

	public void SetControlButtons(bool visible)
	{
		controlButtons.SetActive(visible);
	}
}
