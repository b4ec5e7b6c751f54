using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Shellx.Model
{
    /// <summary>
    /// One server as the list and icon views show it. Every property raises PropertyChanged, so
    /// the ping loop's updates of Ping and Ping_Rgb reach items already shown.
    /// </summary>
    public class ComputerMessage : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private string _ID, _name, _IP, _UserName, _Ping, _Ping_Rgb, _Location, _Mark, _PlatForm, _Kind, _Remark, _Img_Path, _Remark_Rgb, _name_Rgb;
        private int _index;

        public string ID { get { return _ID; } set { Set(ref _ID, value); } }
        public string name { get { return _name; } set { Set(ref _name, value); } }
        public string IP { get { return _IP; } set { Set(ref _IP, value); } }
        public string UserName { get { return _UserName; } set { Set(ref _UserName, value); } }
        public string Ping { get { return _Ping; } set { Set(ref _Ping, value); } }
        public string Ping_Rgb { get { return _Ping_Rgb; } set { Set(ref _Ping_Rgb, value); } }
        public string Location { get { return _Location; } set { Set(ref _Location, value); } }
        public string Mark { get { return _Mark; } set { Set(ref _Mark, value); } }
        public string PlatForm { get { return _PlatForm; } set { Set(ref _PlatForm, value); } }
        public string Kind { get { return _Kind; } set { Set(ref _Kind, value); } }
        public string Remark { get { return _Remark; } set { Set(ref _Remark, value); } }
        public int index { get { return _index; } set { Set(ref _index, value); } }
        public string Img_Path { get { return _Img_Path; } set { Set(ref _Img_Path, value); } }
        public string Remark_Rgb { get { return _Remark_Rgb; } set { Set(ref _Remark_Rgb, value); } }
        public string name_Rgb { get { return _name_Rgb; } set { Set(ref _name_Rgb, value); } }

        private void Set<T>(ref T field, T value, [CallerMemberName] string property = null)
        {
            if (Equals(field, value))
            {
                return;
            }
            field = value;
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }
    }
}
