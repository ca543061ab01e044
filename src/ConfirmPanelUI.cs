/*
 * Asks a yes/no question: Initialize stores both callbacks and shows the panel, and either button
 * hides it, then runs its callback.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Yes/No question: shows the message and, on either button, closes and calls back.
/// </summary>
public class ConfirmPanelUI : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI messageText;
    [SerializeField] private Button yesButton;
    [SerializeField] private Button noButton;

    private Action onConfirm, onCancel;

    private void Awake()
    {
        // The lambdas read the fields at click time, so a click uses the latest callbacks.
        yesButton.onClick.AddListener(() => Answer(onConfirm));
        noButton.onClick.AddListener(() => Answer(onCancel));
    }

    public void Initialize(string message, Action onConfirm, Action onCancel)
    {
        messageText.text = message;
        this.onConfirm = onConfirm;
        this.onCancel = onCancel;
        gameObject.SetActive(true);
    }

    public void Close() => gameObject.SetActive(false);

    private void Answer(Action callback)
    {
        // Hiding first lets a callback reopen the panel.
        Close();
        callback?.Invoke();
    }
}
