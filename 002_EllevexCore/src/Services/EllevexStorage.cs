/*
 * Caches remote files in the app's local storage and keeps a favorites list as serialized XML in a
 * settings folder. GetData escapes the remote URI into a local file name, downloads through the
 * shared ThrottledHttp instance when no such file exists, and returns the local path or a fallback
 * image name. The favorites methods share one file, "_Settings/_favorite.xml": readFavorite and
 * writeFavorite create it with an empty list on first use, and deleteFavorite reads, edits and
 * rewrites the list while blocking. IsFileExist looks up that one name in the subfolder, so its
 * checks match where the settings methods put the file.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PCLStorage;
using System.IO;
using Xml.Net;
using System.Net.Http;
using Ellevex.Core.Utilities;

namespace Ellevex.Core.Services
{
    public class EllevexStorage
    {
        /// <summary>
        /// One client shared by every download this instance makes.
        /// </summary>
        ThrottledHttp http = new ThrottledHttp(1);
        public EllevexStorage()  {

        }
        /// <summary>
        /// Shape serialized to and read back from the favorites XML.
        /// </summary>
        public class SettingsData
        {
            public SettingsData() { }
            public List<string> Favorites { get; set; }
        }

        public async Task<String> GetData(string fileUri)
        {
            string uri = fileUri;
            string encodedFileUrl = System.Uri.EscapeDataString(fileUri);

            string localFile = "ico_home.png";
            try
            {
                var isDirty = await IsFileExist(encodedFileUrl);
                // isDirty is true when the cached file already exists.
                if (!isDirty)
                {
                    localFile = await DownloadFileAndSave(encodedFileUrl, uri);
                }
                else
                {
                    IFolder folder = FileSystem.Current.LocalStorage;
                    var existFile = await folder.GetFileAsync(encodedFileUrl);
                    localFile = existFile.Path;

                    string str = await existFile.ReadAllTextAsync();
                    // An empty cached file is deleted so the next call downloads it again, and
                    // this call returns "ico_rating.png" instead of the path.
                    if (str.Length == 0)
                    {
                        await existFile.DeleteAsync();
                        return "ico_rating.png";
                    }
                }
            }
            catch (Exception e)
            {

            }


            return localFile;

        }

        /// <summary>
        /// Streams the response into a local file, replacing any file of that name, and returns its
        /// path. fileName is the escaped name and remoteUrl the original URI.
        /// </summary>
        public async Task<String> DownloadFileAndSave(string fileName, String remoteUrl)
        {
            IFolder folder = FileSystem.Current.LocalStorage;
            using var contents = await http.GetStreamAsync(new Uri(remoteUrl));
            var file = await folder.CreateFileAsync(fileName, CreationCollisionOption.ReplaceExisting);
            using (var fStream = await file.OpenAsync(PCLStorage.FileAccess.ReadAndWrite))
            {
                await contents.CopyToAsync(fStream);
            }

            return file.Path;
        }

        /// <summary>
        /// Creates the _Settings folder if needed and writes _favorite.xml with an empty favorites
        /// list, replacing any existing file.
        /// </summary>
        public async Task<IFile> setSettingsFile(string fileName)
        {
            SettingsData data = new SettingsData();
            data.Favorites = new List<string>();
            string xmlString = XmlConvert.SerializeObject(data);
            IFolder folder = FileSystem.Current.LocalStorage;
            var user_folder = await folder.CreateFolderAsync("_Settings", CreationCollisionOption.OpenIfExists);
            var file = await user_folder.CreateFileAsync("_favorite.xml", CreationCollisionOption.ReplaceExisting);
            await file.WriteAllTextAsync(xmlString);
            return file;
        }

        /// <summary>
        /// Throws if the folder or file is absent, so callers check IsFileExist first.
        /// </summary>
        public async Task<IFile> getSettingsFile(string fileName)
        {
            IFolder folder = FileSystem.Current.LocalStorage;
            var user_folder = await folder.GetFolderAsync("_Settings");
            var file = await user_folder.GetFileAsync("_favorite.xml");
            return file;
        }

        /// <summary>
        /// Serializes idList and overwrites the favorites file, creating it first when it does not
        /// exist.
        /// </summary>
        public async Task writeFavorite(List<string> idList)
        {
            var fileName = "_favorite.xml";
            IFile file = null;
            SettingsData data = new SettingsData();
            data.Favorites = idList;
            String xmlString = XmlConvert.SerializeObject(data);

            bool exist = await IsFileExist(fileName);
            if (exist)
            {
                Task.Run(async () => file = await getSettingsFile(fileName)).Wait();
            }
            else
            {
                Task.Run(async () => file = await setSettingsFile(fileName)).Wait();
            }
            // file has been assigned by this point because Wait blocks until the lambda finishes.
            await file.WriteAllTextAsync(xmlString);
           
        }

        /// <summary>
        /// Loads the favorites list, creating an empty file first when none exists, so the first
        /// call returns an empty list.
        /// </summary>
        public async Task<List<string>> readFavorite()
        {
            SettingsData data;
            IFile file = null;
            var fileName = "_favorite.xml";
            var isExist = IsFileExist(fileName);  
            await Task.Delay(5);
            if (isExist.Result)
            {
                var fileT = getSettingsFile(fileName);
                await Task.Delay(5);
                file = fileT.Result;
            }
            else
            {
                var fileT = setSettingsFile(fileName);
                await Task.Delay(5);
                file = fileT.Result;
            } 

            data = XmlConvert.DeserializeObject<SettingsData>(file.ReadAllTextAsync().Result);
         
            return data.Favorites;
        }

        /// <summary>
        /// Reads the list, removes either every entry or just id, and writes it back; it returns
        /// true in both cases.
        /// </summary>
        public bool deleteFavorite(string id,bool deleteAll)
        {
            List<string> favorites = null;
            //Get local saved list of favorite place ids
            Task.Run(async () => favorites = await readFavorite()).Wait();

            //Remove place id
            if (deleteAll)
            {
                favorites.Clear();
                Task.Run(async () => await writeFavorite(favorites)).Wait();
            }
            else
            {
                // List.Remove drops only the first match and changes nothing if id is absent.
                favorites.Remove(id);
                Task.Run(async () => await writeFavorite(favorites)).Wait();
            }

            return true;
        }

        /// <summary>
        /// Reports whether the named file can be opened: "_favorite.xml" is looked up inside
        /// _Settings, every other name at the storage root. Any exception, such as a missing
        /// folder, counts as not found.
        /// </summary>
        public async Task<bool> IsFileExist(string fileName)
        {
            try
            {
                IFolder folder = FileSystem.Current.LocalStorage;
                if (fileName.Equals("_favorite.xml")) {
                    folder = await folder.GetFolderAsync("_Settings");
                }
                
                var file = await folder.GetFileAsync(fileName);
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }
    }
}
