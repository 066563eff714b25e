/*
 * Connects a Unity scene to the Steam Workshop: it publishes the local Mods folder as a workshop
 * item, lists the user's published or subscribed items as UI rows with preview images, and
 * downloads and loads subscribed mods. Most Steam calls return a handle whose result arrives later
 * through the CallResult or Callback registered in OnEnable, so each flow is a chain of handler
 * methods rather than one method. Publishing runs CreateItem, OnCreateItemResult, UpdateItem and
 * SubmitItemUpdate; listing runs either the user query through OnSteamUGCQueryCompleted or the
 * per-item details chain driven by mod_index. Preview files are fetched one at a time through the
 * filesToDownload queue, and Update polls progress while the uploading, downloading,
 * downloadingFile or installing flags are set. Shared fields such as m_PublishedFileId and
 * m_UGCUpdateHandle carry state between these steps, so later calls read whatever the last step
 * wrote.
 */
using Steamworks;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SteamUgcScript : MonoBehaviour{
  public UGCQueryHandle_t m_UGCQueryHandle;
  /// <summary>
  /// Item id shared by several flows: written by OnCreateItemResult for publishing, by
  /// DownloadAndInstallMod before a download so Update can poll it, and by the subscribe and
  /// unsubscribe handlers. Each of these overwrites it, so only the most recent id is tracked.
  /// </summary>
  public PublishedFileId_t m_PublishedFileId;
  /// <summary>
  /// Subscribed ids captured by GetMods; OnSteamUGCRequestUGCDetailsResult walks this array with
  /// mod_index. DownloadMods uses its own local array of the same name instead of this field.
  /// </summary>
  public PublishedFileId_t[] publishedFilesID;
  public UGCUpdateHandle_t m_UGCUpdateHandle;
  public UGCHandle_t m_UGCHandle;
  /// <summary>
  /// These four flags switch on per-frame polling in Update; each is cleared by the handler or
  /// status check that ends its operation.
  /// </summary>
  public bool uploading;
  public bool downloading;
  public bool downloadingFile;
  public bool installing;
  public GameObject ItemListPrefab;
  public GameObject ItemListParent;
  /// <summary>
  /// Object carrying the AssetBundleManager component, used both to save the ship mod before
  /// publishing and to load installed mods from their folder.
  /// </summary>
  public GameObject AssetBundleManager;
  /// <summary>
  /// Upload panel; a ProgressBarScript must exist among its children because GetItemUpdateProgress
  /// writes the percentage there.
  /// </summary>
  public GameObject Uploading;
  /// <summary>
  /// Rows instantiated from ItemListPrefab under ItemListParent; ClearItemList destroys them, and
  /// UGCRead searches them for the row whose preview handle matches a finished download.
  /// </summary>
  public List<GameObject> items;
  public GameObject Title_Inputbox;
  public GameObject Description_Inputbox;
  public GameObject Preview_Image;

  /// <summary>
  /// Position in publishedFilesID of the details request currently pending; reset to 0 by GetMods
  /// and advanced once per arriving result.
  /// </summary>
  public int mod_index;

  /// <summary>
  /// Callback handlers fire for every matching event Steam broadcasts, while the CallResult fields
  /// below fire only for the call handle passed to their Set method.
  /// </summary>
  protected Callback<ItemInstalled_t> m_ItemInstalled;
  protected Callback<DownloadItemResult_t> m_DownloadItemResult;

  /// <summary>
  /// FIFO queue of preview-file handles waiting for download; DownloadFile adds to it while another
  /// download is running, and OnRemoteStorageDownloadUGCResult takes the head after each finish, so
  /// only one UGCDownload runs at a time.
  /// </summary>
  public List<UGCHandle_t> filesToDownload = new List<UGCHandle_t>();

  private CallResult<SteamUGCQueryCompleted_t> OnSteamUGCQueryCompletedCallResult;
  private CallResult<SteamUGCRequestUGCDetailsResult_t> OnSteamUGCRequestUGCDetailsResultCallResult;
  private CallResult<CreateItemResult_t> OnCreateItemResultCallResult;
  private CallResult<SubmitItemUpdateResult_t> OnSubmitItemUpdateResultCallResult;
  private CallResult<UserFavoriteItemsListChanged_t> OnUserFavoriteItemsListChangedCallResult;
  private CallResult<SetUserItemVoteResult_t> OnSetUserItemVoteResultCallResult;
  private CallResult<GetUserItemVoteResult_t> OnGetUserItemVoteResultCallResult;
  private CallResult<RemoteStorageSubscribePublishedFileResult_t> OnRemoteStorageSubscribePublishedFileResultCallResult;
  private CallResult<RemoteStorageUnsubscribePublishedFileResult_t> OnRemoteStorageUnsubscribePublishedFileResultCallResult;
  private CallResult<RemoteStorageDownloadUGCResult_t> RemoteStorageDownloadUGCResult;

  /// <summary>
  /// Every handler object is created here, before any flow method runs, because those methods call
  /// Set on these CallResults as soon as they get a handle.
  /// </summary>
  public void OnEnable(){
    m_ItemInstalled = Callback<ItemInstalled_t>.Create(OnItemInstalled);
    m_DownloadItemResult = Callback<DownloadItemResult_t>.Create(OnDownloadItemResult);

    OnSteamUGCQueryCompletedCallResult = CallResult<SteamUGCQueryCompleted_t>.Create(OnSteamUGCQueryCompleted);
    OnSteamUGCRequestUGCDetailsResultCallResult = CallResult<SteamUGCRequestUGCDetailsResult_t>.Create(OnSteamUGCRequestUGCDetailsResult);
    OnCreateItemResultCallResult = CallResult<CreateItemResult_t>.Create(OnCreateItemResult);
    OnSubmitItemUpdateResultCallResult = CallResult<SubmitItemUpdateResult_t>.Create(OnSubmitItemUpdateResult);
    OnUserFavoriteItemsListChangedCallResult = CallResult<UserFavoriteItemsListChanged_t>.Create(OnUserFavoriteItemsListChanged);
    OnSetUserItemVoteResultCallResult = CallResult<SetUserItemVoteResult_t>.Create(OnSetUserItemVoteResult);
    OnGetUserItemVoteResultCallResult = CallResult<GetUserItemVoteResult_t>.Create(OnGetUserItemVoteResult);
    OnRemoteStorageSubscribePublishedFileResultCallResult = CallResult<RemoteStorageSubscribePublishedFileResult_t>.Create(OnRemoteStorageSubscribePublishedFileResult);
    OnRemoteStorageUnsubscribePublishedFileResultCallResult = CallResult<RemoteStorageUnsubscribePublishedFileResult_t>.Create(OnRemoteStorageUnsubscribePublishedFileResult);
    RemoteStorageDownloadUGCResult = CallResult<RemoteStorageDownloadUGCResult_t>.Create(OnRemoteStorageDownloadUGCResult);
  }

  private void Start(){
    // Downloads or loads every subscribed mod at startup; no Steam call is made if the Steam API
    // did not initialise.
    if(SteamManager.Initialized)DownloadMods();
  }

  private void Update(){
    // Each flag polls the handle last written by the call that started it, so a second upload or
    // download started meanwhile replaces what is polled.
    if(uploading)GetItemUpdateProgress(m_UGCUpdateHandle);
    if(downloading)GetItemDownloadInfo(m_PublishedFileId);
    if(downloadingFile)DownloadFileProgress(m_UGCHandle);
    if(installing)GetItemInstallInfo(m_PublishedFileId);
  }

  public void GetModsButton(){
    GetItems();
  }

  public void ManageModsButton(){
    GetMods();
  }

  public void CreateItemButton(){
    CreateItem();
  }

  private void CreateItem(){
    AssetBundleManager.GetComponent<AssetBundleManager>().SaveStarshipMod();
    // Saving comes first so the Mods folder holds the current ship; the folder is only read later
    // by UpdateItem, after OnCreateItemResult supplies the new id. The app id here must match the
    // one in UpdateItem.
    CreateItem((AppId_t)573490u, EWorkshopFileType.k_EWorkshopFileTypeFirst);
  }

  private void UpdateItem()
  {
    // StartItemUpdate must run first because it writes m_UGCUpdateHandle, which every setter below
    // receives; SubmitItemUpdate must be last since it sends the collected changes and starts
    // progress polling.
    StartItemUpdate((AppId_t)573490u, m_PublishedFileId);
    SetItemTitle(m_UGCUpdateHandle, Title_Inputbox.GetComponent<TMP_InputField>().text);
    SetItemDescription(m_UGCUpdateHandle, Description_Inputbox.GetComponent<TMP_InputField>().text);
    SetItemUpdateLanguage(m_UGCUpdateHandle, "english");
    SetItemMetadata(m_UGCUpdateHandle, "this is a test mod meta data");
    SetItemVisibility(m_UGCUpdateHandle, ERemoteStoragePublishedFileVisibility.k_ERemoteStoragePublishedFileVisibilityPublic);
    SetItemTags(m_UGCUpdateHandle, new string[] { "Starship" });
    // The whole Mods folder under the game's data path becomes the item content, and preview.png
    // from that same folder becomes the preview image.
    SetItemContent(m_UGCUpdateHandle, Application.dataPath + "/Mods");
    SetItemPreview(m_UGCUpdateHandle, Application.dataPath + "/Mods/preview.png");
    SubmitItemUpdate(m_UGCUpdateHandle, "Update");
  }

  private void GetItems()
  {
    // Old rows are destroyed before the query so results from the new request are not appended to
    // a previous list.
    ClearItemList();
    
    CreateQueryUserUGCRequest();
    SendQueryUGCRequest(m_UGCQueryHandle);
  }

  private void GetShips()
  {
    ClearItemList();
    CreateQueryUserUGCRequest();
    SendQueryUGCRequest(m_UGCQueryHandle);
  }

  private void GetPlanets()
  {
    ClearItemList();
    CreateQueryUserUGCRequest();
    SendQueryUGCRequest(m_UGCQueryHandle);
  }

  /// <summary>
  /// Emptying the list as well as destroying the objects means UGCRead can no longer match preview
  /// handles from an earlier listing.
  /// </summary>
  private void ClearItemList()
  {
    foreach (GameObject _item in items)
    {
      Destroy(_item);
    }
    items.Clear();
  }

  private void GetMods()
  {
    ClearItemList();
    // The array is sized to the current subscription count, then only the first entry's details
    // are requested; each result handler requests the next one, so one details request is pending
    // at a time. With no subscriptions nothing is requested and the list stays empty.
    publishedFilesID = GetSubscribedItems(GetNumSubscribedItems());
    mod_index = 0;
    if (publishedFilesID.Length > 0)
    {
      // The 5 is the maximum age in seconds of cached details Steam may return instead of asking
      // the server.
      RequestUGCDetails(publishedFilesID[mod_index], 5);
    }
  }

  private void DownloadMods()
  {
    // This local array shadows the field, so startup downloads leave publishedFilesID and
    // mod_index untouched.
    PublishedFileId_t[] publishedFilesID = GetSubscribedItems(GetNumSubscribedItems());
    
    foreach(PublishedFileId_t _id in publishedFilesID)
    {
      DownloadAndInstallMod(_id);
    }
  }

  private void DownloadAndInstallMod(PublishedFileId_t publishedFileID)
  {
    EItemState es = GetItemState(publishedFileID);
    // The state is tested by flag. Any state with NeedsUpdate, or without Installed, is
    // downloaded. Otherwise an installed item is loaded.
    if ((es & EItemState.k_EItemStateNeedsUpdate) != 0 || (es & EItemState.k_EItemStateInstalled) == 0)
    {
      // Example: a state of Subscribed alone, or Installed together with NeedsUpdate, takes this
      // branch; Installed alone takes the else branch. The id is stored so Update can poll its
      // download, and when installing finishes OnItemInstalled calls this method again for the
      // same id.
      m_PublishedFileId = publishedFileID;
      DownloadItem(publishedFileID, true);
    }
    else if ((es & EItemState.k_EItemStateInstalled) != 0)
    {
      // The install folder reported by Steam is passed to LoadMod as the mod's location.
      string install_info = GetItemInstallInfo(publishedFileID);
      AssetBundleManager.GetComponent<AssetBundleManager>().LoadMod(install_info);
    }
  }

//--------------------------------------------------UGC Functions--------------------------------------------------//
  //Creates a new workshop item; its id arrives in OnCreateItemResult
  private void CreateItem(AppId_t app_id, EWorkshopFileType workshop_file_type)
  {
    // The handle is bound to OnCreateItemResult; nothing further happens until that handler
    // receives the new item id.
    SteamAPICall_t handle = SteamUGC.CreateItem(app_id, workshop_file_type);
    OnCreateItemResultCallResult.Set(handle);
    print("SteamUGC.CreateItem(app_id: "+app_id+", EWorkshopFileType: "+workshop_file_type+") : "+handle.ToString());
  }

  //Starts an item update, from wherein you can apply changes to an item
  private void StartItemUpdate(AppId_t app_id, PublishedFileId_t publishedFileId)
  {
    // The handle is stored in the field rather than returned, so callers read m_UGCUpdateHandle
    // after this call.
    m_UGCUpdateHandle = SteamUGC.StartItemUpdate(app_id, publishedFileId);
    print("SteamUGC.StartItemUpdate(app_id: "+app_id+", publishedFileId: "+publishedFileId+") : "+m_UGCUpdateHandle.ToString());
  }

  /// <summary>
  /// This and the setters below only record a change on the update handle and report whether Steam
  /// accepted it; nothing is sent until SubmitItemUpdate.
  /// </summary>
  private void SetItemTitle(UGCUpdateHandle_t m_UGCUpdateHandle, string pchTitle)
  {
    bool result = SteamUGC.SetItemTitle(m_UGCUpdateHandle, pchTitle);
    print("SteamUGC.SetItemTitle("+m_UGCUpdateHandle+", "+pchTitle+") : "+result);
  }

  private void SetItemDescription(UGCUpdateHandle_t m_UGCUpdateHandle, string pchDescription)
  {
    bool result = SteamUGC.SetItemDescription(m_UGCUpdateHandle, pchDescription);
    print("SteamUGC.SetItemDescription("+m_UGCUpdateHandle+", "+pchDescription+") : "+result);
  }

  private void SetItemUpdateLanguage(UGCUpdateHandle_t m_UGCUpdateHandle, string pchLanguage)
  {
    bool result = SteamUGC.SetItemUpdateLanguage(m_UGCUpdateHandle, pchLanguage);
    print("SteamUGC.SetItemUpdateLanguage("+m_UGCUpdateHandle+", "+pchLanguage+") : "+result);
  }

  private void SetItemMetadata(UGCUpdateHandle_t m_UGCUpdateHandle, string pchMetadata)
  {
    bool result = SteamUGC.SetItemMetadata(m_UGCUpdateHandle, pchMetadata);
    print("SteamUGC.SetItemMetadata("+m_UGCUpdateHandle+", "+pchMetadata+") : "+result);
  }

  private void SetItemVisibility(UGCUpdateHandle_t m_UGCUpdateHandle, ERemoteStoragePublishedFileVisibility visibility)
  {
    bool result = SteamUGC.SetItemVisibility(m_UGCUpdateHandle, visibility);
    print("SteamUGC.SetItemVisibility("+m_UGCUpdateHandle+", "+visibility+") : "+result);
  }

  private void SetItemTags(UGCUpdateHandle_t m_UGCUpdateHandle, string[] tags)
  {
    bool result = SteamUGC.SetItemTags(m_UGCUpdateHandle, tags);
    print("SteamUGC.SetItemTags("+m_UGCUpdateHandle+", "+tags+" : "+result);
  }

  private void SetItemContent(UGCUpdateHandle_t m_UGCUpdateHandle, string path)
  {
    bool result = SteamUGC.SetItemContent(m_UGCUpdateHandle, path);
    print("SteamUGC.SetItemContent("+m_UGCUpdateHandle+", "+path+") : "+result);
  }

  private void SetItemPreview(UGCUpdateHandle_t m_UGCUpdateHandle, string path)
  {
    bool result = SteamUGC.SetItemPreview(m_UGCUpdateHandle, path);
    print("SteamUGC.SetItemPreview("+m_UGCUpdateHandle+", "+path+") : "+result);
  }

  private void RemoveItemKeyValueTags(UGCUpdateHandle_t m_UGCUpdateHandle, string pchKey)
  {
    bool result = SteamUGC.RemoveItemKeyValueTags(m_UGCUpdateHandle, pchKey);
    print("SteamUGC.RemoveItemKeyValueTags("+m_UGCUpdateHandle+","+pchKey+") : "+result);
  }

  private void AddItemKeyValueTagUGCUpdateHandle_t(UGCUpdateHandle_t m_UGCUpdateHandle, string pchKey, string pchValue)
  {
    bool result = SteamUGC.AddItemKeyValueTag(m_UGCUpdateHandle, pchKey, pchValue);
    print("SteamUGC.AddItemKeyValueTag("+m_UGCUpdateHandle+","+pchKey+", "+pchValue+") : "+result);
  }

  private void SubmitItemUpdate(UGCUpdateHandle_t m_UGCUpdateHandle, string pchChangeNote)
  {
    SteamAPICall_t handle = SteamUGC.SubmitItemUpdate(m_UGCUpdateHandle, pchChangeNote);
    // Binding the handle lets OnSubmitItemUpdateResult log the outcome, and setting uploading
    // below makes Update call GetItemUpdateProgress every frame from then on.
    OnSubmitItemUpdateResultCallResult.Set(handle);
    print("SteamUGC.SubmitItemUpdate("+m_UGCUpdateHandle+", "+pchChangeNote+") : "+handle);
    uploading = true;
  }

  //Get the current Item Update progress
  private void GetItemUpdateProgress(UGCUpdateHandle_t m_UGCUpdateHandle)
  {
    ulong BytesProcessed;
    ulong BytesTotal;
    EItemUpdateStatus itemUpdateStatus = SteamUGC.GetItemUpdateProgress(m_UGCUpdateHandle, out BytesProcessed, out BytesTotal);
    print("GetItemUpdateProgress(m_UGCUpdateHandle, out BytesProcessed, out BytesTotal) : "+itemUpdateStatus+" -- "+BytesProcessed+" -- "+BytesTotal);
    // The Invalid status ends polling and hides the upload panel; any other status keeps the panel
    // shown.
    if (itemUpdateStatus == EItemUpdateStatus.k_EItemUpdateStatusInvalid)
    {
      uploading = false;
      Uploading.SetActive(false);
    }
    else
    {
      Uploading.SetActive(true);
      // This guard keeps the ratio from being computed with a zero total before Steam knows the
      // size. Example: 300 of 1200 bytes gives (100 / 1200) × 300 = 25 percent.
      if (BytesTotal > 0)
      {
        Uploading.GetComponentInChildren<ProgressBarScript>().percentage = (100f / BytesTotal) * BytesProcessed;
      }
    }
  }

  public void SubscribeItem(PublishedFileId_t publishedFileId)
  {
    SteamAPICall_t handle = SteamUGC.SubscribeItem(publishedFileId);
    // Once the subscription is confirmed, the result handler downloads or loads the item.
    OnRemoteStorageSubscribePublishedFileResultCallResult.Set(handle);
    print("SteamUGC.SubscribeItem("+publishedFileId+") : "+handle);
  }

  public void UnsubscribeItem(PublishedFileId_t publishedFileId)
  {
    SteamAPICall_t handle = SteamUGC.UnsubscribeItem(publishedFileId);
    OnRemoteStorageUnsubscribePublishedFileResultCallResult.Set(handle);
    print("SteamUGC.UnsubscribeItem("+publishedFileId+") : "+handle);
  }

  //Return number of subscribed mods
  private uint GetNumSubscribedItems()
  {
    uint numItems = SteamUGC.GetNumSubscribedItems();
    return numItems;
  }

  //Return EItemstate for passed in item. Ex. subscribed, installed, downloading, etc
  private EItemState GetItemState(PublishedFileId_t publishedFileId)
  {
    // Steam returns the state as a bit mask, so the cast keeps combined flags such as Installed
    // plus NeedsUpdate in one value for the flag tests in DownloadAndInstallMod.
    uint itemState = SteamUGC.GetItemState(publishedFileId);
    EItemState eItemState = (EItemState)itemState;
    print("SteamUGC.GetItemState("+publishedFileId+") : "+eItemState);
    return eItemState;
  }

  //Return list of PublishedFileId
  private PublishedFileId_t[] GetSubscribedItems(uint maxEntries)
  {
    // The array length equals maxEntries, and Steam fills it with up to that many subscribed ids.
    PublishedFileId_t[] pvecPublishedFileID = new PublishedFileId_t[maxEntries];
    uint numSubscribedItems = SteamUGC.GetSubscribedItems(pvecPublishedFileID, maxEntries);
    return pvecPublishedFileID;
  }

  //Get info on where the item is. Returns the actual path to the mod
  private string GetItemInstallInfo(PublishedFileId_t publishedFileId)
  {
    ulong SizeOnDisk;
    string Folder;
    uint punTimeStamp;
    // 1024 is the size limit given for the folder string; the folder is returned whatever the
    // boolean result.
    bool itemInstallInfo = SteamUGC.GetItemInstallInfo(publishedFileId, out SizeOnDisk, out Folder, 1024, out punTimeStamp);
    print("GetItemInstallInfo(m_PublishedFileId, out SizeOnDisk, out Folder, 1024, out punTimeStamp) : "+itemInstallInfo+" -- "+SizeOnDisk+" -- "+Folder+" -- "+punTimeStamp);
    return Folder;
  }

  //Get the current Item download progress
  private void GetItemDownloadInfo(PublishedFileId_t publishedFileId)
  {
    ulong BytesDownloaded;
    ulong BytesTotal;
    // Progress is only logged here; the downloading flag is cleared by OnDownloadItemResult.
    bool success = SteamUGC.GetItemDownloadInfo(publishedFileId, out BytesDownloaded, out BytesTotal);
    print("GetItemDownloadInfo(m_PublishedFileId, out BytesDownloaded, out BytesTotal) : "+success+" -- "+BytesDownloaded+" -- "+BytesTotal);
  }

  //Instruct Steam to begin downloading this item
  private void DownloadItem(PublishedFileId_t publishedFileId, bool highPriority)
  {
    bool success = SteamUGC.DownloadItem(publishedFileId, highPriority);
    print("SteamUGC.DownloadItem("+publishedFileId+","+highPriority+") : "+success);
    // The flag is set whatever DownloadItem returned; OnDownloadItemResult clears it.
    downloading = true;
  }

//--------------------------------------------------File Functions--------------------------------------------------//
  //Download a single meta file
  private void DownloadFile(UGCHandle_t m_UGCHandle)
  {
    // When no download is active this starts one, records the handle for progress polling and
    // raises downloadingFile; otherwise the handle waits in filesToDownload. Example: three calls
    // in a row start the first and queue the other two, which OnRemoteStorageDownloadUGCResult
    // then starts one after another.
    if(!downloadingFile)
    {
      SteamAPICall_t handle = SteamRemoteStorage.UGCDownload(m_UGCHandle , 0);
      RemoteStorageDownloadUGCResult.Set(handle);
      print("UGCDownload("+m_UGCHandle+", 0) - "+handle);
      downloadingFile = true;
      // The this. prefix is needed because the parameter has the same name as the field.
      this.m_UGCHandle = m_UGCHandle;
    }
    else filesToDownload.Add(m_UGCHandle);
  }

  //get the current file download progress
  private void DownloadFileProgress(UGCHandle_t m_UGCHandle)
  {
    int BytesDownloaded;
    int BytesExpected;
    bool success = SteamRemoteStorage.GetUGCDownloadProgress(m_UGCHandle, out BytesDownloaded, out BytesExpected);
  }

  //Get the file's meta data
  private void GetUGCDetails(UGCHandle_t m_UGCHandle)
  {
    AppId_t m_AppID;
    string Name;
    int m_FileSizeInBytes;
    CSteamID m_SteamIDOwner;
    bool success = SteamRemoteStorage.GetUGCDetails(m_UGCHandle, out m_AppID, out Name, out m_FileSizeInBytes, out m_SteamIDOwner);
    print("GetUGCDetails(m_UGCHandle, out AppID, Name, out FileSizeInBytes, out SteamIDOwner) : "+success+" -- "+m_AppID+" -- "+Name+" -- "+m_FileSizeInBytes+" -- "+m_SteamIDOwner);
  }

  //reads the file and turns it into Texture2D
  private void UGCRead(UGCHandle_t m_UGCHandle, int m_FileSizeInBytes)
  {
    // The buffer is sized from the byte count in the download result and filled from offset 0 in
    // one call; the Close action ends reading on this handle.
    byte[] Data = new byte[m_FileSizeInBytes];
    int iBytesRead = SteamRemoteStorage.UGCRead(m_UGCHandle , Data, m_FileSizeInBytes, 0, EUGCReadAction.k_EUGCRead_Close);
    print("UGCRead("+m_UGCHandle+", Data, m_FileSizeInBytes, 0, EUGCReadAction.k_EUGCRead_Close) - "+iBytesRead+" -- "+System.Text.Encoding.UTF8.GetString(Data, 0, iBytesRead));

    // If the bytes are not an image LoadImage can decode, such as PNG or JPG, DrawPreviewImage
    // returns null and the matching row receives a null texture.
    Texture2D previewImage = DrawPreviewImage(Data);
    // Rows are matched by preview handle, and only the first match is updated.
    foreach(GameObject _item in items)
    {
      if (_item.GetComponent<ModItemScript>().m_hPreviewFile == m_UGCHandle)
      {
        _item.GetComponent<ModItemScript>().PreviewImage.GetComponent<RawImage>().texture = previewImage;
        break;
      }
    }
  }

//--------------------------------------------------UGC File Functions--------------------------------------------------//
  //Ask the server for all the file meta data
  private void RequestUGCDetails(PublishedFileId_t publishedFileId, uint MaxAgeSeconds)
  {
    // The result arrives in OnSteamUGCRequestUGCDetailsResult, which builds one row and requests
    // the next id.
    SteamAPICall_t handle = SteamUGC.RequestUGCDetails(publishedFileId, MaxAgeSeconds);
    OnSteamUGCRequestUGCDetailsResultCallResult.Set(handle);
    print("SteamUGC.RequestUGCDetails("+publishedFileId+", "+MaxAgeSeconds+") : "+handle+" "+mod_index);
  }

  //Pre-request to query details of the current user's published mods
  private void CreateQueryUserUGCRequest()
  {
    // Queries the current user's published items for the running app, newest first, page 1; the
    // creator app is passed as AppId_t.Invalid and the running app id is given as the consumer
    // app.
    m_UGCQueryHandle = SteamUGC.CreateQueryUserUGCRequest(SteamUser.GetSteamID().GetAccountID(), EUserUGCList.k_EUserUGCList_Published, EUGCMatchingUGCType.k_EUGCMatchingUGCType_Items, EUserUGCListSortOrder.k_EUserUGCListSortOrder_CreationOrderDesc, AppId_t.Invalid, SteamUtils.GetAppID(), 1);
    print("SteamUGC.CreateQueryUserUGCRequest("+SteamUser.GetSteamID().GetAccountID()+", EUserUGCList.k_EUserUGCList_Published, EUGCMatchingUGCType.k_EUGCMatchingUGCType_Items, EUserUGCListSortOrder.k_EUserUGCListSortOrder_CreationOrderDesc, "+AppId_t.Invalid+", "+SteamUtils.GetAppID()+", 1) : "+m_UGCQueryHandle);
  }

  //Send the query to Steam
  private void SendQueryUGCRequest(UGCQueryHandle_t UGCQueryHandle)
  {
    SteamAPICall_t handle = SteamUGC.SendQueryUGCRequest(UGCQueryHandle);
    // The result arrives in OnSteamUGCQueryCompleted, which builds the rows and then releases this
    // query handle.
    OnSteamUGCQueryCompletedCallResult.Set(handle);
    print("SteamUGC.SendQueryUGCRequest("+UGCQueryHandle+") : "+handle);
  }

  //Retrieve details of a specific query after it has been completed
  private void GetQueryUGCResult(UGCQueryHandle_t UGCQueryHandle, uint index)
  {
    SteamUGCDetails_t pDetails;
    // index must be below the number of results returned for this query; the caller loops only
    // over that range.
    bool success = SteamUGC.GetQueryUGCResult(UGCQueryHandle, index, out pDetails);
    print("SteamUGC.GetQueryUGCResult("+m_UGCQueryHandle+", "+index+","+pDetails+") : "+success);
    print(pDetails.m_nPublishedFileId+" -- "+pDetails.m_eResult+" -- "+pDetails.m_eFileType+" -- "+pDetails.m_nCreatorAppID+" -- "+pDetails.m_nConsumerAppID+" -- "+pDetails.m_rgchTitle+" -- "+pDetails.m_rgchDescription+" -- "+pDetails.m_ulSteamIDOwner+" -- "+pDetails.m_rtimeCreated+" -- "+pDetails.m_rtimeUpdated+" -- "+pDetails.m_rtimeAddedToUserList+" -- "+pDetails.m_eVisibility+" -- "+pDetails.m_bBanned+" -- "+pDetails.m_bAcceptedForUse+" -- "+pDetails.m_bTagsTruncated+" -- "+pDetails.m_rgchTags+" -- "+pDetails.m_hFile+" -- "+pDetails.m_hPreviewFile+" -- "+pDetails.m_pchFileName+" -- "+pDetails.m_nFileSize+" -- "+pDetails.m_nPreviewFileSize+" -- "+pDetails.m_rgchURL+" -- "+pDetails.m_unVotesUp+" -- "+pDetails.m_unVotesDown+" -- "+pDetails.m_flScore+" -- "+pDetails.m_unNumChildren);

    GameObject tempItem = Instantiate(ItemListPrefab, ItemListParent.transform);
    // The local transform is reset so the prefab's own position, rotation and scale are not
    // carried over under the new parent.
    tempItem.transform.localPosition = Vector3.zero;
    tempItem.transform.localEulerAngles = Vector3.zero;
    tempItem.transform.localScale = Vector3.one;
    tempItem.GetComponent<ModItemScript>().Title.GetComponent<TextMeshProUGUI>().text = pDetails.m_rgchTitle;
    tempItem.GetComponent<ModItemScript>().Desc.GetComponent<TextMeshProUGUI>().text = pDetails.m_rgchDescription;
    // IsItemSubbed fetches the full subscription list again for every row it is asked about.
    tempItem.GetComponent<ModItemScript>().SubTick.GetComponent<Toggle>().isOn = IsItemSubbed(pDetails.m_nPublishedFileId);
    tempItem.GetComponent<ModItemScript>().m_nPublishedFileId = pDetails.m_nPublishedFileId;
    tempItem.GetComponent<ModItemScript>().m_hPreviewFile = pDetails.m_hPreviewFile;

    // The preview download starts at once, or is queued by DownloadFile if another is running; the
    // row is found later through m_hPreviewFile.
    DownloadFile(pDetails.m_hPreviewFile);

    items.Add(tempItem);
  }
  
  //Safely releases the memory allocated for the query.
  private void ReleaseQueryUGCRequest(UGCQueryHandle_t UGCQueryHandle)
  {
    bool success = SteamUGC.ReleaseQueryUGCRequest(UGCQueryHandle);
    print("SteamUGC.ReleaseQueryUGCRequest("+UGCQueryHandle+") : "+success);
  }

  //Query all the data of all mods on the server ------ESSENTIAL
  void OnSteamUGCQueryCompleted(SteamUGCQueryCompleted_t pCallback, bool bIOFailure)
  {
    Debug.Log("["+SteamUGCQueryCompleted_t.k_iCallback+" - SteamUGCQueryCompleted_t] - "+pCallback.m_handle+" -- "+pCallback.m_eResult+" -- "+pCallback.m_unNumResultsReturned+" -- "+pCallback.m_unTotalMatchingResults+" -- "+pCallback.m_bCachedData);

    // Only the results returned for this page are read, and the handle is released after the loop
    // because GetQueryUGCResult reads from it.
    for(uint i = 0; i < pCallback.m_unNumResultsReturned; i++)
    {
      GetQueryUGCResult(m_UGCQueryHandle, i);
    }
    ReleaseQueryUGCRequest(m_UGCQueryHandle);
  }

  //Details of one subscribed mod have arrived ------ESSENTIAL
  void OnSteamUGCRequestUGCDetailsResult(SteamUGCRequestUGCDetailsResult_t pCallback, bool bIOFailure)
  {
    Debug.Log("["+SteamUGCRequestUGCDetailsResult_t.k_iCallback+" - SteamUGCRequestUGCDetailsResult_t] - "+pCallback.m_details+" -- "+pCallback.m_bCachedData+" "+mod_index);
    Debug.Log(pCallback.m_details.m_nPublishedFileId+" -- "+pCallback.m_details.m_eResult+" -- "+pCallback.m_details.m_eFileType+" -- "+pCallback.m_details.m_nCreatorAppID+" -- "+pCallback.m_details.m_nConsumerAppID+" -- "+pCallback.m_details.m_rgchTitle+" -- "+pCallback.m_details.m_rgchDescription+" -- "+pCallback.m_details.m_ulSteamIDOwner+" -- "+pCallback.m_details.m_rtimeCreated+" -- "+pCallback.m_details.m_rtimeUpdated+" -- "+pCallback.m_details.m_rtimeAddedToUserList+" -- "+pCallback.m_details.m_eVisibility+" -- "+pCallback.m_details.m_bBanned+" -- "+pCallback.m_details.m_bAcceptedForUse+" -- "+pCallback.m_details.m_bTagsTruncated+" -- "+pCallback.m_details.m_rgchTags+" -- "+pCallback.m_details.m_hFile+" -- "+pCallback.m_details.m_hPreviewFile+" -- "+pCallback.m_details.m_pchFileName+" -- "+pCallback.m_details.m_nFileSize+" -- "+pCallback.m_details.m_nPreviewFileSize+" -- "+pCallback.m_details.m_rgchURL+" -- "+pCallback.m_details.m_unVotesUp+" -- "+pCallback.m_details.m_unVotesDown+" -- "+pCallback.m_details.m_flScore+" -- "+pCallback.m_details.m_unNumChildren);

    GameObject tempItem = Instantiate(ItemListPrefab, ItemListParent.transform);
    tempItem.transform.localPosition = Vector3.zero;
    tempItem.transform.localEulerAngles = Vector3.zero;
    tempItem.transform.localScale = Vector3.one;
    tempItem.GetComponent<ModItemScript>().Title.GetComponent<TextMeshProUGUI>().text = pCallback.m_details.m_rgchTitle;
    tempItem.GetComponent<ModItemScript>().Desc.GetComponent<TextMeshProUGUI>().text = pCallback.m_details.m_rgchDescription;
    tempItem.GetComponent<ModItemScript>().SubTick.GetComponent<Toggle>().isOn = IsItemSubbed(pCallback.m_details.m_nPublishedFileId);
    tempItem.GetComponent<ModItemScript>().m_nPublishedFileId = pCallback.m_details.m_nPublishedFileId;
    tempItem.GetComponent<ModItemScript>().m_hPreviewFile = pCallback.m_details.m_hPreviewFile;
    // Unlike the query path, previews are only queued here and downloaded after the last row is
    // built.
    filesToDownload.Add(pCallback.m_details.m_hPreviewFile);

    items.Add(tempItem);
    mod_index++;
    // Example with 3 subscriptions: the results at mod_index 0 and 1 request ids 1 and 2; after
    // the third, mod_index is 3, so the first queued preview is downloaded and removed, and the
    // rest follow through OnRemoteStorageDownloadUGCResult.
    if(mod_index < publishedFilesID.Length)RequestUGCDetails(publishedFilesID[mod_index], 5);
    else {DownloadFile(filesToDownload[0]);filesToDownload.RemoveAt(0);}
  }

  //Only used when creating a new upload without an existing UGC ID
  void OnCreateItemResult(CreateItemResult_t pCallback, bool bIOFailure)
  {
    Debug.Log("["+CreateItemResult_t.k_iCallback+" - CreateItemResult_t] - "+pCallback.m_eResult+" -- "+pCallback.m_nPublishedFileId+" -- "+pCallback.m_bUserNeedsToAcceptWorkshopLegalAgreement);
    // The new id must be stored before UpdateItem, which reads it through StartItemUpdate.
    m_PublishedFileId = pCallback.m_nPublishedFileId;
    if (pCallback.m_bUserNeedsToAcceptWorkshopLegalAgreement)
    {
      Debug.LogError("User Needs To Accept Workshop Legal Agreement");
      // The overlay opens the new item's page so the user can accept the agreement; UpdateItem
      // runs in either case.
      string url = "steam://url/CommunityFilePage/"+m_PublishedFileId;
      SteamFriends.ActivateGameOverlayToWebPage (url);
    }
    UpdateItem();
  }

  //The item update has been finished (UpdloadFile pressed)
  void OnSubmitItemUpdateResult(SubmitItemUpdateResult_t pCallback, bool bIOFailure)
  {
    Debug.Log("["+SubmitItemUpdateResult_t.k_iCallback+" - SubmitItemUpdateResult_t] - "+pCallback.m_eResult+" -- "+pCallback.m_bUserNeedsToAcceptWorkshopLegalAgreement);
  }

  void OnItemInstalled(ItemInstalled_t pCallback)
  {
    Debug.Log("["+ItemInstalled_t.k_iCallback+" - ItemInstalled_t] - "+pCallback.m_unAppID+" -- "+pCallback.m_nPublishedFileId);
    installing = false;
    // Re-runs the state check for the installed id, which loads the mod through AssetBundleManager
    // if its state is now Installed without NeedsUpdate.
    DownloadAndInstallMod(pCallback.m_nPublishedFileId);
  }

  void OnDownloadItemResult(DownloadItemResult_t pCallback)
  {
    Debug.Log("["+DownloadItemResult_t.k_iCallback+" - DownloadItemResult_t] - "+pCallback.m_unAppID+" -- "+pCallback.m_nPublishedFileId+" -- "+pCallback.m_eResult);
    // Ends the per-frame download polling for whichever id was being tracked.
    downloading = false;
  }

  //Something added to or removed from your workshop items list
  void OnUserFavoriteItemsListChanged(UserFavoriteItemsListChanged_t pCallback, bool bIOFailure)
  {
    Debug.Log("["+UserFavoriteItemsListChanged_t.k_iCallback+" - UserFavoriteItemsListChanged_t] - "+pCallback.m_nPublishedFileId+" -- "+pCallback.m_eResult+" -- "+pCallback.m_bWasAddRequest);
  }

  //Add or remove a sub for the current user
  void OnRemoteStorageSubscribePublishedFileResult(RemoteStorageSubscribePublishedFileResult_t pCallback, bool bIOFailure)
  {
    Debug.Log("["+RemoteStorageSubscribePublishedFileResult_t.k_iCallback+" - RemoteStorageSubscribePublishedFileResult] - "+pCallback.m_eResult+" -- "+pCallback.m_nPublishedFileId);
    m_PublishedFileId = pCallback.m_nPublishedFileId;
    // Subscribing from the UI leads straight to a download or load of that item.
    DownloadAndInstallMod(m_PublishedFileId);
  }

  void OnRemoteStorageUnsubscribePublishedFileResult(RemoteStorageUnsubscribePublishedFileResult_t pCallback, bool bIOFailure)
  {
    Debug.Log("["+RemoteStorageUnsubscribePublishedFileResult_t.k_iCallback+" - RemoteStorageUnsubscribePublishedFileResult] - "+pCallback.m_eResult+" -- "+pCallback.m_nPublishedFileId);
    m_PublishedFileId = pCallback.m_nPublishedFileId;
  }

  //Result to vote on item
  void OnSetUserItemVoteResult(SetUserItemVoteResult_t pCallback, bool bIOFailure)
  {
    Debug.Log("["+SetUserItemVoteResult_t.k_iCallback+" - SetUserItemVoteResult] - "+pCallback.m_nPublishedFileId+" -- "+pCallback.m_eResult+" -- "+pCallback.m_bVoteUp);
  }

  //Result for user's vote on item
  void OnGetUserItemVoteResult(GetUserItemVoteResult_t pCallback, bool bIOFailure)
  {
    Debug.Log("["+GetUserItemVoteResult_t.k_iCallback+" - GetUserItemVoteResult] - "+pCallback.m_nPublishedFileId+" -- "+pCallback.m_eResult+" -- "+pCallback.m_bVotedUp+" -- "+pCallback.m_bVotedDown+" -- "+pCallback.m_bVoteSkipped);
  }

  //Finished download file from server, comes with file information like ammount downloaded, ID of file, filename, apiID, ect ------ESSENTIAL
  void OnRemoteStorageDownloadUGCResult(RemoteStorageDownloadUGCResult_t pCallback, bool bIOFailure)
  {
    Debug.Log("["+RemoteStorageDownloadUGCResult_t.k_iCallback+" - RemoteStorageDownloadUGCResult] - "+pCallback.m_eResult+" -- "+pCallback.m_hFile+" -- "+pCallback.m_nAppID+" -- "+pCallback.m_nSizeInBytes+" -- "+pCallback.m_pchFileName+" -- "+pCallback.m_ulSteamIDOwner);
    // The flag is cleared before the next DownloadFile call so that call starts a download instead
    // of queuing the handle again.
    downloadingFile = false;
    UGCRead(pCallback.m_hFile, pCallback.m_nSizeInBytes);
    // Taking the head of the list keeps downloads in the order they were queued.
    if (filesToDownload.Count > 0)
    {
      DownloadFile(filesToDownload[0]);
      filesToDownload.RemoveAt(0);
    }
    
  }

  private bool IsItemSubbed(PublishedFileId_t publishedFileId)
  {
    // Linear scan over a freshly fetched list; the first match returns true, so duplicate ids make
    // no difference.
    PublishedFileId_t[] subitems = GetSubscribedItems(GetNumSubscribedItems());
    foreach(PublishedFileId_t item in subitems)
    {
      if (item == publishedFileId)return true;
    }
    return false;
  }

  private Texture2D DrawPreviewImage(byte[] Image)
  {
    Texture2D texture2D = null;
    // The 2x2 size is only a starting size; LoadImage replaces it with the decoded image's
    // dimensions.
    texture2D = new Texture2D(2, 2);
    if (texture2D.LoadImage(Image))
    {
      print("Image loaded succesfuly");
      return texture2D;
    }
    else
    {
      print("Image load failed");
      return null;
    }
  }
}
