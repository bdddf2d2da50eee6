/*
 * Holds the state of a generated report document for the view and turns the user's edits into user
 * modifications that are saved to a mask file. The dictionaries of hidden contents, inserted
 * nodes, user inserts, table operations and long-table printing are keyed by string IDs, and the
 * copy constructor carries them into a new instance. PrepareUserModification rebuilds
 * App.DataModel.Configuration.ModificationHolder from inserted nodes, outline checkboxes and table
 * conditions, then copies page numbering. SaveMaskFile calls it before writing the holder out.
 * ConfirmSaving asks the user whether to save and decides whether closing may go on.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Printing;
using System.Windows;
using System.Windows.Documents;
using SolreVex.Report.Fx;
using SolreVex.Report.LayoutElements;
using SolreVex.Report.Output;
using SolreVex.Report.UserModifications;
using SolreVex.Report.Utils;
using SolreVex.Utensils;
using Section = SolreVex.Report.LayoutElements.Section;

namespace SolreVex.Report.ViewModel
{
    /// <summary>
    /// ドキュメントの生成後のView用Model
    /// </summary>
    class DocumentModule
    {
        #region コンストラクタ
        /// <summary>
        /// Passing null gives an empty model. Otherwise FxBuilder and OutlineTree are shared by
        /// reference. Each dictionary and ImagePaths are copied entry by entry through their
        /// setters into this instance's own collections, so later adds or removes on either model
        /// do not reach the other, though the entry values themselves stay shared. SumTextIDNames
        /// and BlockFinder are not carried over and start fresh.
        /// </summary>
        public DocumentModule(DocumentModule documentModule)
        {
            this.FxBuilder = (documentModule == null) ? null : documentModule.FxBuilder;
            this.OutlineTree = (documentModule == null) ? null : documentModule.OutlineTree;
            this.IsDocumentModified = (documentModule == null) ? false : documentModule.IsDocumentModified;

            if (documentModule != null)
            {
                // The targets are still the empty collections made by the field initializers, so
                // the setters' Clear calls remove nothing here.
                this.UserHiddenDocContents = documentModule.UserHiddenDocContents;
                this.InsertedNodeInfos = documentModule.InsertedNodeInfos;
                this.UserInsertedInfos = documentModule.UserInsertedInfos;
                this.UserOperatedTableInfos = documentModule.UserOperatedTableInfos;
                this.LongTablePrintingInfos = documentModule.LongTablePrintingInfos;
                this.ImagePaths = documentModule.ImagePaths;
            }
        }

        public DocumentModule() : this(null)
        {
        }
        #endregion

        public Builder FxBuilder
        {
            get;
            set;
        }

        /// <summary>
        /// ナビゲーションタブのコントロールツリー用のモデル
        /// </summary>
        #region OutlineTree
        OutlineTree outlineTree = null;
        public OutlineTree OutlineTree
        {
            get
            {
                return this.outlineTree;
            }
            set
            {
                this.outlineTree = value;
            }
        }
        #endregion

        /// <summary>
        /// メニューアイテムをクリックした場合を除いて、チェックボックスのON/OFF状態が変わったところを手動で記録する用
        /// </summary>
        #region IsDocumentModified
        bool isDocumentModified = false;

        public bool IsDocumentModified
        {
            get
            {
                return this.isDocumentModified;
            }
            set
            {
                this.isDocumentModified = value;
            }
        }
        #endregion

        #region BlockFinder

        /// <summary>
        /// Created once per instance and exposed without a setter, so a copied model gets its own
        /// new finder.
        /// </summary>
        BlockFinder blockFinder = new BlockFinder();

        public BlockFinder BlockFinder
        {
            get
            {
                return this.blockFinder;
            }
        }
        #endregion

        #region UserHiddenDocContents
        Dictionary<string, Block> dictUserHiddenDocContents = new Dictionary<string, Block>();
        public Dictionary<string, Block> UserHiddenDocContents
        {
            get
            {
                return this.dictUserHiddenDocContents;
            }
            // A null value is ignored and the current entries stay. Otherwise the same dictionary
            // object is cleared and refilled, so a reference taken earlier from the getter stays
            // valid and sees the new contents. A key already present is skipped, so the first
            // value for it is kept.
            set
            {
                if (value != null)
                {
                    this.dictUserHiddenDocContents.Clear();
                    foreach (var element in value)
                    {
                        if (!this.dictUserHiddenDocContents.ContainsKey(element.Key))
                            this.dictUserHiddenDocContents.Add(element.Key, element.Value);
                    }
                }
            }
        }
        #endregion

        #region InsertedNodeInfos
        Dictionary<string, InsertInfoNode> dictInsertedNodeInfos = new Dictionary<string, InsertInfoNode>();
        public Dictionary<string, InsertInfoNode> InsertedNodeInfos
        {
            get
            {
                return this.dictInsertedNodeInfos;
            }
            // Same clear-and-refill rule as UserHiddenDocContents: null is ignored, and the
            // dictionary object itself is never replaced.
            set
            {
                if (value != null)
                {
                    this.dictInsertedNodeInfos.Clear();
                    foreach (var element in value)
                    {
                        if (!this.dictInsertedNodeInfos.ContainsKey(element.Key))
                            this.dictInsertedNodeInfos.Add(element.Key, element.Value);
                    }
                }
            }
        }
        #endregion

        #region UserInsertedInfos
        Dictionary<string, InsertInfoBase> dictUserInsertedInfos = new Dictionary<string, InsertInfoBase>();

        public Dictionary<string, InsertInfoBase> UserInsertedInfos
        {
            get
            {
                return this.dictUserInsertedInfos;
            }
            // Same clear-and-refill rule as the other dictionary setters; a null value leaves the
            // entries as they are.
            set
            {
                if(value != null)
                {
                    this.dictUserInsertedInfos.Clear();
                    foreach (var element in value)
                    {
                        if (!this.dictUserInsertedInfos.ContainsKey(element.Key))
                            this.dictUserInsertedInfos.Add(element.Key, element.Value);
                    }
                }
            }
        }
        #endregion

        #region UserOperatedTableInfos
        private Dictionary<string, UserOperatedTableInfo> dictUserOperatedTableInfos = new Dictionary<string, UserOperatedTableInfo>();
        public Dictionary<string, UserOperatedTableInfo> UserOperatedTableInfos
        {
            get
            {
                return this.dictUserOperatedTableInfos;
            }
            // Same clear-and-refill rule; the entries filled here are read by
            // PrepareUserModification to write table conditions.
            set
            {
                if (value != null)
                {
                    this.dictUserOperatedTableInfos.Clear();
                    foreach (var element in value)
                    {
                        if (!this.dictUserOperatedTableInfos.ContainsKey(element.Key))
                            this.dictUserOperatedTableInfos.Add(element.Key, element.Value);
                    }
                }
            }
        }
        #endregion

        #region LongTablePrintingInfos
        Dictionary<string, LongTablePrintingInfo> dictLongTablePrintingInfos = new Dictionary<string, LongTablePrintingInfo>();
        public Dictionary<string, LongTablePrintingInfo> LongTablePrintingInfos
        {
            get
            {
                return this.dictLongTablePrintingInfos;
            }
            // Same clear-and-refill rule as the other dictionary setters.
            set
            {
                if (value != null)
                {
                    this.dictLongTablePrintingInfos.Clear();
                    foreach (var element in value)
                    {
                        if (!this.dictLongTablePrintingInfos.ContainsKey(element.Key))
                            this.dictLongTablePrintingInfos.Add(element.Key, element.Value);
                    }
                }
            }
        }
        #endregion

        #region SumTextIDName
        List<string> listSumTextIDNames = new List<string>();
        /// <summary>
        /// Unlike the other collections, the setter replaces the list reference itself and accepts
        /// null, so the getter can then return null.
        /// </summary>
        public List<string> SumTextIDNames
        {
            get { return this.listSumTextIDNames; }
            set { this.listSumTextIDNames = value; }
        }
        #endregion

        #region ImagePaths
        HashSet<string> imagePaths = new HashSet<string>();
        public HashSet<string> ImagePaths
        {
            get
            {
                return this.imagePaths;
            }
            // A null value is ignored; otherwise the set is emptied and refilled, and HashSet.Add
            // drops repeated paths.
            set
            {
                if (value != null)
                {
                    this.imagePaths.Clear();
                    foreach (var element in value)
                    {
                        this.imagePaths.Add(element);
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// OutlineTree must be set, since its first-generation items are walked without a check.
        /// Order matters: inserted nodes come first, then outline checkboxes, which only update
        /// IsVisible on entries already present, then table conditions, which merge into an entry
        /// with the same ID instead of replacing it.
        /// </summary>
        public void PrepareUserModification()
        {
            //マスクファイルの更新とRDL出力の場合、先にアプリのインスタンスからユーザー修正情報の前の部分を削除しておく必要がある
            if (!SolreVex.Report.Utils.Flags.DoKeepUnresolvedUserModifications)
                App.DataModel.Configuration.ModificationHolder.Clear();

            //挿入ノードの変更
            foreach (InsertInfoNode info in this.InsertedNodeInfos.Values)
            {
                //変更を記録するオブジェクトを作る
                var userModification = new UserModification();
                // The target item's ID is the key under which the modification goes into
                // ModificationHolder.
                userModification.IDPath = info.TargetItemId;

                if (info.Previous != null)
                    ConstructInsertBeforeUserModificationList(userModification, info.Previous);
                if (info.Next != null)
                    ConstructInsertAfterUserModificationList(userModification, info.Next);

                // Only nodes with an insert on at least one side are registered. Assigning through
                // the indexer replaces any entry already under that ID, including one kept from
                // before when the flag above keeps earlier modifications.
                if (info.Previous != null || info.Next != null)
                    App.DataModel.Configuration.ModificationHolder[userModification.IDPath] = userModification;
            }

            //アウトラインのチェックボックス変更
            foreach (OutlineItem itemOutline in this.OutlineTree.FirstGeneration)
            {
                IterateOutlineAndStoreCheckingAsUserModification(itemOutline);
            }

            //テーブル関係の情報の書き込み
            foreach (var element in this.UserOperatedTableInfos.Values)
            {
                // An entry created above for the same ID, from an insert or a checkbox, keeps its
                // other fields and only has its sort, filter and group-by conditions overwritten.
                if (App.DataModel.Configuration.ModificationHolder.ContainsKey(element.TableId))
                {
                    var userModification = App.DataModel.Configuration.ModificationHolder[element.TableId];
                    userModification.Sorts = element.Conditions.Sorts;
                    userModification.Filters = element.Conditions.Filters;
                    userModification.GroupBys = element.Conditions.GroupBys;
                }
                else
                {
                    var userModification = new UserModification();
                    userModification.IDPath = element.TableId;
                    userModification.Sorts = element.Conditions.Sorts;
                    userModification.Filters = element.Conditions.Filters;
                    userModification.GroupBys = element.Conditions.GroupBys;

                    // Add is reached only after ContainsKey returned false, so it cannot meet a
                    // duplicate key.
                    App.DataModel.Configuration.ModificationHolder.Add(userModification.IDPath, userModification);
                }
            }

            //ページ番号情報の書き込み
            PageNumbering pageNumbering = App.DataModel.Configuration.PageNumbering;
            // The values are written onto the configuration's PageNumbering object itself, and
            // SaveMaskFile passes that same object on when saving.
            pageNumbering.PageNumberGlobal = App.PageNumberingModule.GetPageNumberGlobal();
            pageNumbering.PageNumberPrefix = App.PageNumberingModule.GetPageNumberPrefix();
            pageNumbering.PageNumberSuffix = App.PageNumberingModule.GetPageNumberSuffix();
        }

        /// <summary>
        /// Walks the outline like the middle step of PrepareUserModification, without clearing
        /// ModificationHolder and without touching inserts, tables or page numbers.
        /// </summary>
        public void IterateOutlineTreeAndStoreCheckingAsUserModification()
        {
            foreach (OutlineItem itemOutline in this.OutlineTree.FirstGeneration)
            {
                IterateOutlineAndStoreCheckingAsUserModification(itemOutline);
            }
        }

        #region User Modification
        /// <summary>
        /// Only leaf items are recorded. An item with children just recurses into them, so its own
        /// check state is never stored. A leaf whose IsChecked equals neither true nor false
        /// records nothing.
        /// </summary>
        private void IterateOutlineAndStoreCheckingAsUserModification(OutlineItem itemOutline)
        {
            if (itemOutline.Children.Count == 0)
            {
                if (itemOutline.IsChecked.Equals(false))
                {
                    StoreAsUserModification(itemOutline, false);
                    return;
                }
                else if (itemOutline.IsChecked.Equals(true))
                {
                    StoreAsUserModification(itemOutline, true);
                    return;
                }
            }
            else
            {
                foreach (OutlineItem itemOutlineChild in itemOutline.Children)
                {
                    IterateOutlineAndStoreCheckingAsUserModification(itemOutlineChild);
                }
            }
        }

        private void StoreAsUserModification(OutlineItem itemOutline, bool isChecked)
        {
            StoreAsUserModification(itemOutline.ID, isChecked);
        }

        /// <summary>
        /// An ID already in the holder only has IsVisible overwritten. A new entry is made only
        /// when the check state differs from the default. Without a match in the layout, the
        /// default counts as visible, so only an unchecked item gets registered.
        /// </summary>
        private void StoreAsUserModification(string xamlIdName, bool isChecked)
        {
            if (App.DataModel.Configuration.ModificationHolder.ContainsKey(xamlIdName))
            {
                //既に登録している
                App.DataModel.Configuration.ModificationHolder[xamlIdName].IsVisible = isChecked;
            }
            else
            {
                //ユーザー変更を新規登録する
                bool dointNewRegister = !isChecked;
                
                //元の値がTrueのとき、IsVisibleがIsEnabledに対応しているなら、新規登録が必要
                //元の値がFalseのとき、IsVisibleがIsEnabledに対応しているなら、新規登録が必要
                if (App.DataModel.Configuration.SearchContentInLayout(xamlIdName))
                {
                    // The container is read from the generator module right after
                    // SearchContentInLayout, so the two calls must stay in this order. Example:
                    // for a container with IsVisible false that the user checks, the result is
                    // true and an entry with IsVisible true is added. The same container left
                    // unchecked gives false, and nothing is stored.
                    IContainer container = App.GeneratorModule.DataIteratorAtSearchedId.Container;
                    dointNewRegister = (isChecked) ? !container.IsVisible : container.IsVisible;
                }

                if (dointNewRegister)
                {
                    var userModification = new UserModification();
                    userModification.IDPath = xamlIdName;
                    userModification.IsVisible = isChecked;
                    App.DataModel.Configuration.ModificationHolder[userModification.IDPath] = userModification;
                }
            }
        }

        /// <summary>
        /// 挿入された情報を記録したオブジェクト、もしくはそのPreviousをもとに、挿入された要素をリストアップ
        /// </summary>
        static internal void ConstructInsertBeforeUserModificationList(UserModification userModification, InsertInfoNode infoIterator)
        {
            // Walks the Previous chain from the node nearest the target outward, then reverses the
            // list so that it ends with the insert nearest the target. Example: if the start node
            // is A and A.Previous is B, the loop collects [A, B] and the reverse gives [B, A].
            List<Section> listInsertedBefore = new List<Section>();
            while (infoIterator != null)
            {
                var info = infoIterator as InsertInfoBase;
                // Each node is turned into a new Section through
                // InsertInfoBase.CreateUserInsertedSection.
                listInsertedBefore.Add(info.CreateUserInsertedSection());
                infoIterator = infoIterator.Previous;
            }
            listInsertedBefore.Reverse();
            userModification.InsertedBefore = listInsertedBefore;
        }

        /// <summary>
        /// 挿入された情報を記録したオブジェクト、もしくはそのNextをもとに、挿入された要素をリストアップ
        /// </summary>
        static internal void ConstructInsertAfterUserModificationList(UserModification userModification, InsertInfoNode infoIterator)
        {
            // Follows the Next chain from the node nearest the target outward, which already gives
            // nearest-first order, so no reverse is needed. Example: a start node C with C.Next D
            // gives [C, D].
            List<Section> listInsertedAfter = new List<Section>();
            while (infoIterator != null)
            {
                var info = infoIterator as InsertInfoBase;
                listInsertedAfter.Add(info.CreateUserInsertedSection());
                infoIterator = infoIterator.Next;
            }
            userModification.InsertedAfter = listInsertedAfter;
        }
        #endregion

        #region Save User moddification
        /// <summary>
        /// Returns false only when the user picks Cancel. When nothing is pending, or the user
        /// saves to the project directory, declines to save, or gives any other dialog result, it
        /// returns true and the caller may go on.
        /// </summary>
        public bool ConfirmSaving()
        {
            if (this.IsDocumentModified)
            {
                //マスクを保存するか確認
                Ui.ConfirmSavingDialog dialog = new Ui.ConfirmSavingDialog();
                dialog.ShowDialog();

                if (dialog.Result == Ui.ConfirmSavingDialog.ResultOption.SaveToProjectDir)
                {
                    // SaveMaskFile also clears IsDocumentModified, so a later call does not show
                    // the dialog again.
                    SaveMaskFile(SolreVex.Report.Utils.Masks.MaskInProjectDir);
                    return true;
                }
                else if (dialog.Result == Ui.ConfirmSavingDialog.ResultOption.Cancel)
                {
                    return false;
                }
                else if (dialog.Result == Ui.ConfirmSavingDialog.ResultOption.DoNotSave)
                {
                    // Answered once: Exit and the close button do not ask again.
                    this.IsDocumentModified = false;
                }
            }

            return true;
        }

        public void SaveMaskFile(string rtumFilePath)
        {
            // Runs first so that ModificationHolder and PageNumbering reflect the current outline,
            // inserts and table conditions before they are written.
            PrepareUserModification();

            string hashString;
            string xsdPath;
            bool? isRestrictedToChangeEnabledItems;
            // The hash string read here, and the XSD path derived from the path read here, are
            // stored in the mask together with the configuration data.
            RtumHelper.ReadRtxaAttributes(out hashString, out xsdPath, out isRestrictedToChangeEnabledItems);
            string partnerXsdPathInGMT = RtumHelper.PartnerRtumXsdPath(xsdPath);

            var configure = App.DataModel.Configuration;
            RtumHelper.SaveUserModificationToRtum(rtumFilePath,
                                                  configure.MaskOrigin,
                                                  configure.PageNumbering,
                                                  configure.ModificationHolder,
                                                  configure.ApplicationName,
                                                  configure.LayoutName,
                                                  hashString,
                                                  partnerXsdPathInGMT);
            
            // When the save target differs from the current mask, the resource directory of the
            // current mask is copied to the one for the new path. This happens only if that
            // directory exists. configure.MaskFilePath itself is not changed here.
            if (configure.MaskFilePath != rtumFilePath)
            {
                //条件付き表示ファイルの再利用判定
                string maskResourceDirectory = ResourceHelpers.GetResourceDirectory(configure.MaskFilePath);
                if (System.IO.Directory.Exists(maskResourceDirectory))
                {
                    //条件付き表示ファイルの複製
                    string resourceDirectory = ResourceHelpers.GetResourceDirectory(rtumFilePath);
                    SolreVex.Utensils.Directory.Copy(maskResourceDirectory, resourceDirectory, true, true);
                }
            }

            this.IsDocumentModified = false;
            // The message text comes from the application resource UMMBSaveMask, with the saved
            // path as its first format argument.
            MessageBox.Show(string.Format((string)Application.Current.TryFindResource("UMMBSaveMask"), rtumFilePath));
        }

        /// <summary>
        /// Unlike SaveMaskFile, this skips PrepareUserModification and writes no modification
        /// holder, page numbering or mask origin, only names, hash and XSD path. It shows no
        /// message but still clears IsDocumentModified.
        /// </summary>
        public void SaveEmptyMaskFile(string rtumFilePath)
        {
            string hashString;
            string xsdPath = null;
            bool? isRestrictedToChangeEnabledItems;
            RtumHelper.ReadRtxaAttributes(out hashString, out xsdPath, out isRestrictedToChangeEnabledItems);
            string partnerXsdPathInGMT = RtumHelper.PartnerRtumXsdPath(xsdPath);

            var configure = App.DataModel.Configuration;
            RtumHelper.SaveEmptyUserModificationToRtum(rtumFilePath,
                                                       configure.ApplicationName,
                                                       configure.LayoutName,
                                                       hashString,
                                                       partnerXsdPathInGMT);
            this.IsDocumentModified = false;
        }
        #endregion
    }
}
