/*
 * A serializable value type with f through beta, followed by 15 ion-named doubles from NH4 to B.
 * Fe, PO4 and SiO2 are absent, and a default instance is all zeros.
 */
using System;
using System.Windows.Forms;
using System.Xml.Serialization;

[Serializable]
public struct _KBOH4
{
    public double f;
    public double mol;
    public double cation;
    public double anion;
    public double sum;
    public double ppm;
    public double beta;
    public double NH4 ;
    public double Na ;
    public double K ;
    public double Mg ;
    public double Ca ;
    public double Sr ;
    public double Ba ;
    public double F ;
    public double Cl ;
    public double SO4 ;
    public double NO3 ;
    public double Br ;
    public double CO3 ;
    public double HCO3 ;
    public double B ;
}
