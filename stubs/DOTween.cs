// Stand-in for the DOTween tween library: two scripts import its namespace and use nothing in it.
namespace DG.Tweening { }
