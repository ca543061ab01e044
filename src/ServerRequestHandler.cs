/*
 * Sends HTTP requests with JSON headers through Unity's web request API and reports results
 * through callbacks. Each public verb method raises OnRequestStarted, then hands a coroutine to an
 * external starter, because this class is not a MonoBehaviour and cannot run coroutines itself.
 * The coroutine sends the request and waits for it to finish. On failure it calls OnRequestFailed;
 * on success it calls the per-call text and data callbacks and then the instance-wide
 * OnAnswerReceived. The three instance-wide actions are shared by every request this instance
 * makes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class ServerRequestHandler
{
    /// <summary>
    /// Called with the response text after every successful request, after that request's own
    /// callbacks, so a handler set here sees responses from all four verbs.
    /// </summary>
    public Action<string> OnAnswerReceived { get; set; }
    /// <summary>
    /// Called on a network or HTTP error. POST, PUT and GET pass the response body; DELETE passes
    /// the error message instead.
    /// </summary>
    public Action<string> OnRequestFailed { get; set; }
    /// <summary>
    /// Raised synchronously inside each verb method before its coroutine starts, so it fires even
    /// when the request later fails.
    /// </summary>
    public Action OnRequestStarted { get; set; }

    /// <summary>
    /// Concatenates without adding a separator, so the caller must supply any slash needed between
    /// the base URL and the path.
    /// </summary>
    public string URL(string pathAfterBaseURL)
    {
        return ServerControl.BaseURL + pathAfterBaseURL;
    }

    /// <summary>
    /// Returns at once; the response arrives on a later frame through the callbacks.
    /// </summary>
    public void POST(string URL, byte[] content, Action<string> OnReceiveText = null, Action<byte[]> OnReceiveData = null)
    {
        OnRequestStarted?.Invoke();

        ralriro.belterio.managers.CoroutineStarter.StartCoroutine(
            HandlePOST(
                URL,
                content,
                OnReceiveText,
                OnReceiveData
            )
        );
    }

    public void PUT(string URL, byte[] content, Action<string> OnReceiveText = null, Action<byte[]> OnReceiveData = null)
    {
        OnRequestStarted?.Invoke();

        ralriro.belterio.managers.CoroutineStarter.StartCoroutine(
            HandlePUT(
                URL,
                content,
                OnReceiveText,
                OnReceiveData
            )
        );
    }

    public void GET(string URL, Action<string> OnReceiveText = null, Action<byte[]> OnReceiveData = null)
    {
        OnRequestStarted?.Invoke();


        ralriro.belterio.managers.CoroutineStarter.StartCoroutine(
            HandleGET(
                URL,
                OnReceiveText,
                OnReceiveData
            )
        );
    }

    public void DELETE(string URL, Action<string> OnReceiveText = null, Action<byte[]> OnReceiveData = null)
    {
        OnRequestStarted?.Invoke();
        ralriro.belterio.managers.CoroutineStarter.StartCoroutine(
            HandleDELETE(
                URL,
                OnReceiveText,
                OnReceiveData
            )
        );
    }

    private IEnumerator HandlePOST(string URL, byte[] content, Action<string> OnReceiveText = null, Action<byte[]> OnReceiveData = null)
    {
        using (UnityWebRequest www = new UnityWebRequest(URL, UnityWebRequest.kHttpVerbPOST))
        {
            www.SetRequestHeader("Accept", "application/json");
            www.SetRequestHeader("Content-Type", "application/json");

            // The bytes are sent unchanged as the body; the Content-Type header labels them JSON,
            // but nothing here checks their format.
            www.uploadHandler = new UploadHandlerRaw(content);
            // A buffered handler keeps the response body so that downloadHandler.text is readable
            // both on success and in the failure callback.
            www.downloadHandler = new DownloadHandlerBuffer();

            // Suspends the coroutine until the request completes or fails.
            yield return www.SendWebRequest();

            // An HTTP error means a status code of 400 or above; a network error means no usable
            // response arrived.
            if (www.isNetworkError || www.isHttpError)
            {
                OnRequestFailed?.Invoke(www.downloadHandler.text);
                
                Debug.Log(www.downloadHandler.text);
            }
            else
            {
                // Waits one frame at a time until the download handler reports that it is done,
                // before its buffer is read.
                while (!www.downloadHandler.isDone)
                {
                    Debug.Log("Waiting");
                    yield return null;
                }
                
                // Callbacks run in a fixed order: per-call text, then per-call bytes, then the
                // shared OnAnswerReceived.
                OnReceiveText?.Invoke(www.downloadHandler.text);
                OnReceiveData?.Invoke(www.downloadHandler.data);
                OnAnswerReceived?.Invoke(www.downloadHandler.text);
            }
        }
    }

    /// <summary>
    /// Follows the same flow as HandlePOST, using the PUT verb.
    /// </summary>
    private IEnumerator HandlePUT(string URL, byte[] content, Action<string> OnReceiveText = null, Action<byte[]> OnReceiveData = null)
    {
        using (UnityWebRequest www = new UnityWebRequest(URL, UnityWebRequest.kHttpVerbPUT))
        {
            www.SetRequestHeader("Accept", "application/json");
            www.SetRequestHeader("Content-Type", "application/json");

            www.uploadHandler = new UploadHandlerRaw(content);
            www.downloadHandler = new DownloadHandlerBuffer();

            yield return www.SendWebRequest();

            if (www.isNetworkError || www.isHttpError)
            {
                OnRequestFailed?.Invoke(www.downloadHandler.text);
                Debug.Log(www.downloadHandler.text);
            }
            else
            {
                while (!www.downloadHandler.isDone)
                {
                    Debug.Log("Waiting");
                    yield return null;
                }
                
                OnReceiveText?.Invoke(www.downloadHandler.text);
                OnReceiveData?.Invoke(www.downloadHandler.data);
                OnAnswerReceived?.Invoke(www.downloadHandler.text);
            }
        }
    }

    private IEnumerator HandleGET(string URL, Action<string> OnReceiveText = null, Action<byte[]> OnReceiveData = null)
    {
        // UnityWebRequest.Get supplies its own buffered download handler, so none is assigned
        // here. The Content-Type header is sent even though there is no body.
        using (UnityWebRequest www = UnityWebRequest.Get(URL))
        {
            www.SetRequestHeader("Accept", "application/json");
            www.SetRequestHeader("Content-Type", "application/json");

            yield return www.SendWebRequest();

            if (www.isNetworkError || www.isHttpError)
            {
                OnRequestFailed?.Invoke(www.downloadHandler.text);
                Debug.Log(www.downloadHandler.text);
            }
            else
            {
                while (!www.downloadHandler.isDone)
                {
                    Debug.Log("Waiting");
                    yield return null;
                }
                
                OnReceiveText?.Invoke(www.downloadHandler.text);
                OnReceiveData?.Invoke(www.downloadHandler.data);
                OnAnswerReceived?.Invoke(www.downloadHandler.text);
            }
        }
    }

    private IEnumerator HandleDELETE(string URL, Action<string> OnReceiveText = null, Action<byte[]> OnReceiveData = null)
    {
        using (UnityWebRequest www = UnityWebRequest.Delete(URL))
        {
            Debug.Log("DELETE: " + URL);
            
            www.SetRequestHeader("Accept", "application/json");
            www.SetRequestHeader("Content-Type", "application/json");

            // UnityWebRequest.Delete creates no download handler, so one is attached here to make
            // the response body readable below.
            www.downloadHandler = new DownloadHandlerBuffer();

            yield return www.SendWebRequest();

            if (www.isNetworkError || www.isHttpError)
            {
                Debug.Log(www.error);
                OnRequestFailed?.Invoke(www.error);
            }
            else
            {
                while (!www.downloadHandler.isDone)
                {
                    Debug.Log("Waiting");
                    yield return null;
                }
                
                Debug.Log("DELETE: Completed");
                
                OnReceiveText?.Invoke(www.downloadHandler.text);
                OnReceiveData?.Invoke(www.downloadHandler.data);
                OnAnswerReceived?.Invoke(www.downloadHandler.text);
            }
        }
    }
}
