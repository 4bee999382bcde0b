/*
 * Downloads one data file from coreDataUrl with a WWW request run as a coroutine, putting its
 * progress into UIContext every frame. The bytes are saved under the file name taken from the URL,
 * and Success or Fail is reported to the callback.
 */
using UnityEngine;
using System.Collections;

using Mercury.Util.Storage;
using Mercury.Util;
using Mercury.UI;

//需要更新核心資料
public class TestUpdater : BaseUpdater
{
    //核心資料(ex:給誰 給什麼 類型是什麼)
    public string coreDataUrl;

    //需顯示在畫面上的資訊在這裡設定 ----
    public string updateLabelKey;
    public string updateProgressKey;
    public string downloadFileLabel;
    //---------------------------------

    //更新完成時呼叫的Delegate
    private UpdateComplete m_callback;

    void OnDestroy()
    {
        //刪除於UIContext屬性值，因為已經不在需要更新的屬性值了。
        UIContext.Remove(updateLabelKey);
        UIContext.Remove(updateProgressKey);
    }

    //檔名切割
    string ExtractFileName(string url)
    {
        int position = url.LastIndexOf('/');
        // Keeps everything after the last slash. Unlike FileUpdater, it leaves any "_test" in the
        // name.
        return url.Substring(position + 1);
    }

    IEnumerator DownloadFilesCo()
    {
        string fileName = ExtractFileName(coreDataUrl);
        WWW www = new WWW(coreDataUrl);

        // The do-while stores the progress once before the first isDone check, then waits one
        // frame on each pass.
        do
        {
            UIContext.Store(updateProgressKey, www.progress);
            yield return null;
        } while (!www.isDone);


        // The bytes are written only when error is empty. The callback runs in both cases, and the
        // request is disposed afterwards.
        if (string.IsNullOrEmpty(www.error))
        {
            Storage.Write(www.bytes, fileName);
        }

        if(m_callback != null)
        {
            m_callback(string.IsNullOrEmpty(www.error) ? UpdateStatus.Success : UpdateStatus.Fail);
        }
        www.Dispose();
    }

    void DownloadFiles()
    {
        //改成下載資料時的標題
        UIContext.Store(updateLabelKey, downloadFileLabel);

        StartCoroutine(DownloadFilesCo());
    }

    public override void StartUpdate(UpdateComplete callback)
    {
        m_callback = callback;

        DownloadFiles();
    }
}
