-- The tables of schema mbiz that the repositories and loggers use.
CREATE SCHEMA IF NOT EXISTS mbiz;

CREATE TABLE mbiz.kontrahent (
    kontr_id integer PRIMARY KEY,
    nazwa varchar,
    skrot varchar,
    mpf varchar(1) NOT NULL DEFAULT 'N'
);

CREATE TABLE mbiz.dostawca_online_interfejsy (
    interfejs_id integer PRIMARY KEY,
    nazwa varchar,
    aktywny varchar(1) NOT NULL DEFAULT 'T'
);

CREATE TABLE mbiz.dostawca_online (
    dos_id serial PRIMARY KEY,
    kontr_id integer NOT NULL,
    interfejs_id integer,
    filia_id integer,
    adres_ws1 varchar,
    adres_ws2 varchar,
    aktywny varchar(1) NOT NULL DEFAULT 'T',
    sprawdzaj_stan_cene varchar(1) NOT NULL DEFAULT 'N',
    pobierz_dokumenty varchar(1) NOT NULL DEFAULT 'N',
    skladaj_zamowienie varchar(1) NOT NULL DEFAULT 'N',
    skladaj_zamowienia_automatycznie varchar(1) NOT NULL DEFAULT 'N',
    zamowienia_automatyczne_priorytet integer NOT NULL DEFAULT 0,
    dostawa_online_adresy jsonb,
    edi_mp_ref varchar,
    edi_std varchar,
    k_fiks varchar,
    k_motonet varchar,
    k_pin varchar,
    getfile_url varchar,
    getfile_name varchar,
    getfile_login varchar,
    getfile_password varchar
);

CREATE TABLE mbiz.dost_online_numery (
    dos_id integer NOT NULL,
    fiks varchar,
    motonet varchar,
    pin varchar,
    glowne varchar(1) NOT NULL DEFAULT 'N'
);

CREATE TABLE mbiz.artykul (
    art_id integer PRIMARY KEY,
    nazwa varchar,
    prefiks_indeks varchar
);

CREATE TABLE mbiz.df_artykul_mapowanie (
    kontr_id integer NOT NULL,
    art_id integer NOT NULL,
    symbol varchar NOT NULL,
    nr_motonet varchar,
    UNIQUE (kontr_id, symbol)
);

CREATE TABLE mbiz.dokument_sp (
    kontr_id integer NOT NULL,
    nr_fakt_dostawcy varchar
);

CREATE TABLE mbiz.log_bledow (
    funkcja varchar,
    opis text,
    data timestamp
);

CREATE TABLE mbiz.log_komunikatow (
    id serial PRIMARY KEY,
    modul varchar,
    partner_id integer,
    partner_nazwa varchar,
    metoda_id integer,
    metoda_nazwa varchar,
    guid varchar,
    pbr_id integer,
    zapytanie text,
    data_zapytania timestamp,
    status varchar,
    odpowiedz text
);
