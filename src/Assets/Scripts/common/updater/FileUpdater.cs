/*
 * Updates downloaded data files against a remote list. It checks the connection, fetches a JSON
 * file list, checks the connection again, and then downloads each listed file whose version is
 * newer than the locally recorded one. Each file is written to storage, and the version table is
 * saved after the downloads. Stage labels and progress go into UIContext under the configured keys
 * and are removed when the component is destroyed. StartUpdate chains these steps and reports
 * Success or Fail through the callback.
 */
using System;
using System.Collections.Generic;
using Mercury.Util.Storage;
using Mercury.Util;
using Mercury.UI;
using UniRx;

public class FileUpdater : BaseUpdater
{
    //刷新文件列表地址
    public string fileListUrl;
    public string testFileListUrl;

    //存儲版本號的KEY
    public string versionTableKey;

    //需顯示在畫面上的資訊在這裡設定 --------
    public string updateLabelKey;
    public string updateProgressKey;

    public string fetchFileLabel;
    public string downloadFileLabel;
    //---------------------------------------

    //更新完成時呼叫的Delegate
    private UpdateComplete m_callback;

    //files配置表
    private JSONObject m_fileList;

    //檔名對應的版本號
    private Dictionary<string, int> m_versionTable;

    private void OnDestroy()
    {
        UIContext.Remove(updateLabelKey);
        UIContext.Remove(updateProgressKey);
    }

    //檔名切割
    private string ExtractFileName(string url)
    {
        // Keeps the part after the last slash and removes any "_test", so "a/b/data_test.json"
        // becomes "data.json". With no slash, LastIndexOf gives -1 and the whole string is used.
        int position = url.LastIndexOf('/');
        return url.Substring(position + 1).Replace("_test", string.Empty);
    }

    /// <summary>
    /// Needs m_fileList, which FetchFileList sets. The version table is read as soon as this method
    /// is called, before anyone subscribes.
    /// </summary>
    private IObservable<byte[]> DownloadFiles()
    {
        //如果版本號存檔存在的話，取得
        m_versionTable = Storage.Deserialize(versionTableKey, new Dictionary<string, int>());

        return Observable.Create<byte[]>(observer =>
        {
            //發送全部下載需求
            var downloads = new List<IObservable<byte[]>>();

            for (int i = 0; i < m_fileList.Count; i++)
            {
                if (m_fileList[i]["url"] == null) continue;

                string url         = m_fileList[i]["url"].str;     //來源URL
                int fileVersion    = (int)m_fileList[i]["version"].i;
                string fileName    = ExtractFileName(url);  //存檔檔案名稱

                int outVersion = -1;

                //如果無法取得或是版本號比較舊就重新下載
                if (m_versionTable.TryGetValue(fileName, out outVersion) == false || outVersion < fileVersion)
                {
                    var progress = new ScheduledNotifier<float>();
                    progress.Subscribe(x =>
                    {
                        UIContext.Store(updateLabelKey, downloadFileLabel);
                        UIContext.Store(updateProgressKey, x);
                    });

                    // A file is written and its version recorded only after its bytes arrive. If
                    // any download fails, the merged stream errors and the table is not saved, so
                    // files already written are fetched again on the next run.
                    downloads.Add(ObservableWWW.GetAndGetBytes(url, null, progress).Do(bytes =>
                    {
                        Storage.Write(bytes, fileName);

                        if (m_versionTable.ContainsKey(fileName))
                        {
                            m_versionTable[fileName] = fileVersion;
                        }
                        else
                        {
                            m_versionTable.Add(fileName, fileVersion);
                        }
                    }));
                }
            }

            // Merge runs the downloads at the same time. With an empty list it completes at once,
            // so a run with nothing to update still emits null and completes.
            Observable.Merge(downloads).DoOnCompleted(() =>
            {
                Storage.Serialize(versionTableKey, m_versionTable);

                //OnNext 傳回null 相當於沒有檔案需要更新下載時。
                observer.OnNext(null);
                observer.OnCompleted();
            }).Subscribe(_ => { }, observer.OnError);

            // Returning Disposable.Empty means that unsubscribing does not cancel downloads
            // already in progress.
            return Disposable.Empty;
        });
    }

    private IObservable<string> FetchFileList()
    {
        var notify = new ScheduledNotifier<float>();
        notify.Subscribe(x =>
        {
            UIContext.Store(updateLabelKey, fetchFileLabel);
            UIContext.Store(updateProgressKey, x);
        });

        // The response text is parsed into m_fileList as a side effect, for DownloadFiles to read
        // later.
        return ObservableWWW.Get(fileListUrl, null, notify).Do(result =>
        {
            m_fileList = new JSONObject(result);
        });
    }

    private IObservable<bool> CheckConnection()
    {
        return Observable.Create<bool>(observer =>
        {
            if (Utilities.ConnectionCheck.IsConnectionAvailable())
            {
                observer.OnNext(true);
                observer.OnCompleted();
            }
            else
            {
                // A missing connection is reported as a TimeoutException, which StartUpdate turns
                // into Fail.
                observer.OnError(new System.TimeoutException());
            }

            return Disposable.Empty;
        });
    }

    public override void StartUpdate(UpdateComplete callback)
    {
        // The query chains the steps, so each one starts only after the previous one emits. An
        // error in any step reaches the error handler, and the callback gets Fail.
        m_callback = callback;

        (from checkCon1 in CheckConnection()
         from fetchFile in FetchFileList()
         from checkCon2 in CheckConnection()
         from download in DownloadFiles()
         select new { checkCon1, fetchFile, checkCon2, download })
                   .Subscribe(x => { if (m_callback != null) m_callback(UpdateStatus.Success); },
                              ex => { if (m_callback != null) m_callback(UpdateStatus.Fail); } );
    }
}
