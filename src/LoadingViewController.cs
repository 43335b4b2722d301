using System;

/// <summary>
/// The loading cover that LevelsManager fades over a level change. Showing and hiding run the given
/// animation, which calls back once done, or take ShowTime when there is none.
/// </summary>
public class LoadingViewController {
	public event Action OnLoadingStartShown;
	public event Action<string> OnLoadingWasShown;
	public event Action OnLoadingWasHidden;

	public float ShowTime { get; set; }
	public float LoadingProgress { get; set; }

	public void ShowLoading(string level, Action<Action> showAnimation) {
		if (OnLoadingStartShown != null)
			OnLoadingStartShown();

		Animate(showAnimation, () => {
			if (OnLoadingWasShown != null)
				OnLoadingWasShown(level);
		});
	}

	public void HideLoading(Action<Action> hideAnimation) {
		Animate(hideAnimation, () => {
			if (OnLoadingWasHidden != null)
				OnLoadingWasHidden();
		});
	}

	void Animate(Action<Action> animation, Action onComplete) {
		if (animation != null)
			animation(onComplete);
		else
			LeanTween.delayedCall(ShowTime, onComplete);
	}
}
