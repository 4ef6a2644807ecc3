using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Types registered texts out one after another, a character per each text's delay, then raises
/// OnTypeWriterComplete.
/// </summary>
public class UITextTypeWriter : Singleton<UITextTypeWriter>
{
    [SerializeField] UnityEvent OnTypeWriterComplete = new UnityEvent();

    List<Text> texts = new List<Text>();
    List<string> finalTexts = new List<string>();
    List<float> delays = new List<float>();

    bool IsTyping;
    int current;
    int length;
    float timer;

    /// <summary>
    /// The text's current string is the one typed out.
    /// </summary>
    public void AddComponent(Text text, float delay)
    {
        texts.Add(text);
        finalTexts.Add(text.text);
        delays.Add(delay);
    }

    public void StartEffect()
    {
        for (int i = 0; i < texts.Count; i++)
        {
            texts[i].text = string.Empty;
        }
        current = 0;
        length = 0;
        timer = 0;
        IsTyping = texts.Count > 0;
    }

    void Update()
    {
        if (!IsTyping)
        {
            return;
        }
        timer += Time.deltaTime;
        // A delay shorter than a frame types several characters in that frame.
        while (IsTyping && timer >= delays[current])
        {
            timer -= delays[current];
            length++;
            texts[current].text = finalTexts[current].Substring(0, length);
            if (length >= finalTexts[current].Length)
            {
                current++;
                length = 0;
                if (current == texts.Count)
                {
                    IsTyping = false;
                    OnTypeWriterComplete.Invoke();
                }
            }
        }
    }
}
