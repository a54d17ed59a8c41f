using System;
using System.Windows.Forms;
using System.Drawing;
using System.Reflection;
using System.Resources;

namespace fenvilin.Ingenico
{
    class DisplayClass
    {
        // Resource için
        /// <summary>
        /// Bu fonksiyon resimleri resource dosyasından çıkartıp picturebox'una yüklemeyi sağlar.
        /// </summary>
        /// <param name="m_pbControl"></param>
        /// <param name="Resourcename"></param>
        public void useImagesFromResources(PictureBox m_pbControl, String Resourcename)
        {
            // The base name must match the embedded resource set. An unknown Resourcename leaves
            // GetObject returning null, so the picture box is cleared.
            ResourceManager resManag = new ResourceManager("GmpSampleSim.Resource1",Assembly.GetExecutingAssembly());
            m_pbControl.Image = (Image)(Bitmap)(resManag.GetObject(Resourcename));
            resManag.ReleaseAllResources();
        }
    }
}
