/*
 * Shows loading progress as a filled bar with a status line, then swaps them for a start button
 * once loading is done. Awake sets up the loading layout, and callers drive the panel through
 * UpdateContent with a stage and a progress fraction.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadScreenPanel : UIPanel {

    public enum LoadScreenState { loadData, loadImage, complete }
    public Image progressBar;
    public Text progressText;
    public RectTransform progressObject;
    public Button startButton;

    private void Awake()
    {
        // Starts in the loading layout so the start button can't be pressed before complete is
        // reported.
        startButton.gameObject.SetActive(false);
        progressText.gameObject.SetActive(true);
        progressObject.gameObject.SetActive(true);
        progressText.text = string.Empty;
    }

    public void UpdateContent(LoadScreenState progressState, float progress)
    {
        // Image.fillAmount is held between 0 and 1, so progress is a fraction: 0.5 fills half the
        // bar.
        progressBar.fillAmount = progress;

        // Every case sets all three visibilities, so the result never depends on the previous
        // state.
        switch (progressState)
        {
            case LoadScreenState.loadData:
                progressText.text = "load artist information ...";
                startButton.gameObject.SetActive(false);
                progressText.gameObject.SetActive(true);
                progressObject.gameObject.SetActive(true);
                break;

            case LoadScreenState.loadImage:
                progressText.text = "load pictures ...";
                startButton.gameObject.SetActive(false);
                progressText.gameObject.SetActive(true);
                progressObject.gameObject.SetActive(true);
                break;

            case LoadScreenState.complete:
                progressText.text = string.Empty;
                progressText.gameObject.SetActive(false);
                progressObject.gameObject.SetActive(false);
                startButton.gameObject.SetActive(true);
                break;

            default:
                break;
        }
    }
}
