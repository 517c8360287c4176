/*
 * Drives the story board. Awake registers the singleton and loads the story picked by the saved
 * ARENA_KEY. After that, callers switch what the board shows: the waiting notice, the order of
 * players, a title image, the whole story picture with text, or one picture of the story. Each
 * method turns on its own elements and hides the others, so the last call decides what is visible.
 * ShowImageAtIndex depends on Awake having found the story data.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class ArenaSliderUI : MonoBehaviour
{
    public static ArenaSliderUI Instance;
    [SerializeField] private TMP_Text BoardText;
    [SerializeField] private StoryImagesCollection StoryCollection;

    [SerializeField] private Image AllImages;
    [SerializeField] private Image ImageStory;

    [Space]
    [Header ("List Image")]
    [SerializeField] private List<Sprite> ImagesTitle;
    [SerializeField] private Image TitleImage;
    private int StoryId;
    private StoryImagesCollection.StoryImageData ImagesStoryData;
    private const string TitleForOderReading = "Hãy kể chuyện theo thứ tự như sau:";

    private void Awake()
    {
        Instance = this;
        // Runs in Awake, so the story data is loaded before other components reach Instance in
        // their Start.
        SetupImagesForStory();
    }
    // Start is called before the first frame update
    void Start()
    {
        BoardText.text = "Các bé vui lòng đợi cho đủ người nhé!";
    }


    private void SetupImagesForStory()
    {
        StoryId = GetStoryId();
        // Only the upper bound is checked. When it fails, ImagesStoryData stays null, and
        // ShowImageAtIndex tests for that.
        if (StoryId >= StoryCollection.StoryCollections.Count)
        {
            Debug.LogError("Don't have key for story");
            return;
        }

        ImagesStoryData = StoryCollection.StoryCollections[StoryId];

        AllImages.sprite = ImagesStoryData.WholeStory;
        // Preloads the first single picture. This throws if EachStory is empty.
        ImageStory.sprite = ImagesStoryData.EachStory[0];

    }
    /// <summary>
    /// For ["An", "Binh", "Chi"] the board shows the title line, a blank line, then "An =&gt; Binh
    /// =&gt; Chi". An empty list shows only the title.
    /// </summary>
    public void SetupOrderReading(List<string> playersName)
    {
        var text = "";
        text = "";
        text += TitleForOderReading;
        text += "\n";
        text += "\n";
        for (int i = 0; i < playersName.Count; i++)
        {
            var name = playersName[i];
            text += name;
            if (i < playersName.Count - 1)
            {
                text += " => ";
            }
        }
        SetBoardContext(text);
    }

    public void SetBoardContext(string _text)
    {
        // Shows only the text and hides every image.
        BoardText.text = _text;

        BoardText.gameObject.SetActive(true);
        AllImages.gameObject.SetActive(false);
        ImageStory.gameObject.SetActive(false);
        TitleImage.gameObject.SetActive(false);
    }

    public void SetImageContext(int _index)
    {
        // _index selects from ImagesTitle, and an index outside the list throws.
        TitleImage.sprite = ImagesTitle[_index];
        TitleImage.gameObject.SetActive(true);
        AllImages.gameObject.SetActive(false);
        ImageStory.gameObject.SetActive(false);

    }

    public void ClearImageContext()
    {
        TitleImage.gameObject.SetActive(false);
    }

    public void OpenAllImagesAndContentText(string text)
    {
        // TitleImage is left in whatever state it was in before.
        BoardText.gameObject.SetActive(true);
        AllImages.gameObject.SetActive(true);
        ImageStory.gameObject.SetActive(false);
        BoardText.text = text;
    }

    private void ShowEachImages()
    {
        TitleImage.gameObject.SetActive(false);
        BoardText.gameObject.SetActive(false);
        AllImages.gameObject.SetActive(false);
        ImageStory.gameObject.SetActive(true);
    }

    public void ShowImageAtIndex(int index)
    {
        if (ImagesStoryData == null)
        {
            Debug.LogError("No images data for this story");
            return;
        }

        // Only the upper bound is tested, so a negative index reaches the array and throws.
        if (index >= ImagesStoryData.EachStory.Length)
        {
            Debug.LogError("No images data for this story");
            return;
        }
        ImageStory.sprite = ImagesStoryData.EachStory[index];

        ShowEachImages();
    }

    public int GetStoryId()
    {
        // PlayerPrefs.GetInt returns 0 when the key is missing, so the first story is used by
        // default.
        return PlayerPrefs.GetInt("ARENA_KEY");
    }

}
