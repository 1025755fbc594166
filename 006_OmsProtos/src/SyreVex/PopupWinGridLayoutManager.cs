/*
 * Collects a window's named grids and passes them to PopupLayoutStore under one window key. A
 * restore runs at most once per instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DevExpress.Xpf.Grid;

namespace SyreVex
{
    public class PopupWinGridLayoutManager
    {
        private readonly Dictionary<string, GridControl> grids = new Dictionary<string, GridControl>();
        private readonly string windowKey;
        private bool bLayoutRestored;
        public bool bWinLayoutRestore;

        public PopupWinGridLayoutManager(string windowKey = null)
        {
            // By default the key is the class name, so every instance of the same class shares one
            // stored layout.
            this.windowKey = windowKey ?? GetType().Name;
        }

        public PopupWinGridLayoutManager Register(string key, GridControl grid)
        {
            if (grid != null)
                grids[key] = grid;
            // Set even when grid is null and nothing is added.
            bWinLayoutRestore = true;
            return this;
        }

        public void SaveLayoutOnClose()
            => PopupLayoutStore.SaveLayoutsOnClose(windowKey, grids);

        public void RestoreLayout()
        {
            if (bLayoutRestored) return;
            PopupLayoutStore.RestoreGrids(windowKey, grids);
            bLayoutRestored = true;
        }

        public void RestoreFromBackUpFile(string filePath)
        {
            if(File.Exists(filePath) == false) return;
            try
            {
                // Applies the file to the first grid the dictionary yields and deletes it only
                // after that succeeds; with no grids, First throws and the file is kept.
                grids.Values.First().RestoreLayoutFromXml(filePath);
                File.Delete(filePath);
            }
            catch (Exception dbgEx)
            {
                NorenControlsStore.UFT_Actions.NPlugShow_DebugMessage(dbgEx);
            }
        }
    }
}
